/*
 * Keeps the child Text label showing PlayerManager's cookie count by rewriting it every frame.
 */
using UnityEngine;
using UnityEngine.UI;

public class CookieIndicator : MonoBehaviour {

    private PlayerManager pManager;
    private Text mText;

    void Awake() {
        pManager = GameObject.Find("PlayerManager").GetComponent<PlayerManager>();
        mText  = transform.Find("Text").GetComponent<Text>();
    }

    void Update() {
        mText.text  = pManager.GetCookieCount().ToString();
    }
}
