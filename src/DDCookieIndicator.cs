using UnityEngine;
using UnityEngine.UI;

public class DDCookieIndicator : MonoBehaviour {

    PlayerManager pManager;

	Text mText;
    Text deltaText;
	
	void Awake () {
        pManager = GameObject.Find("PlayerManager").GetComponent<PlayerManager>();

        mText = transform.Find("Text").GetComponent<Text>();
        deltaText = transform.Find("DeltaText").GetComponent<Text>();
	}
	
	void Start () {
        deltaText.text = string.Empty;
        deltaText.color = MementoConstants.GetMementoColor(MementoConstants.MEMENTO_COLORS.RED);
	}
	
	// Update is called once per frame
	void Update () {
        mText.text = pManager.GetCookieCount().ToString();
	}

    public void SetDeltaText(string _text)
    {
        deltaText.text = _text;
        // A newer text cancels the pending clear of the older one and schedules its own.
        CancelInvoke("ResetDeltaText");
        Invoke("ResetDeltaText", MementoConstants.DELTATEXT_DELAY);
    }

    void ResetDeltaText()
    {
        deltaText.text = string.Empty;
    }
}
