/*
 * Writes the scene manager's required bar-hit count into a child Text once, when Start runs. On
 * the bonus stage it writes a dash instead.
 */
using UnityEngine;
using UnityEngine.UI;

public class MissionIndicator : MonoBehaviour {
    SceneManager sceneManager;

    Text mText;

	void Awake () {
        sceneManager = GameObject.Find("SceneManager").GetComponent<SceneManager>();

        mText = transform.Find("Text").GetComponent<Text>();
	}
	
    void Start() {
        if(sceneManager.IsBonusStage())
        {
            mText.text = "-";
        }
        else
        {
            mText.text = sceneManager.hitBarCountNeed.ToString();
        }
    }
		
	// Update is called once per frame
	void Update () {

	}

}
