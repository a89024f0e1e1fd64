/*
 * Shows the scene manager's required bar-hit count in a child Text. The count is written once,
 * when Start runs.
 */
using UnityEngine;
using UnityEngine.UI;

public class CounterUpdate : MonoBehaviour {
    SceneManager sceneManager;

    Text mText;

	void Awake () {
        GameObject scMgrObj = GameObject.Find("SceneManager");
        sceneManager = scMgrObj.GetComponent<SceneManager>();

        // The label must be a direct child named Text.
        mText = transform.Find("Text").GetComponent<Text>();
	}
	
	// Use this for initialization
	void Start () {
        updateCounter();
	}
	
	// Update is called once per frame
	void Update () {
	}

	void updateCounter () {
	    mText.text = sceneManager.hitBarCountNeed.ToString();
	}
}
