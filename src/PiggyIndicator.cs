/*
 * Shows the player's remaining piggy count for selection in a child Text named "Text", reading it
 * again from PlayerManager every frame.
 */
using UnityEngine;
using UnityEngine.UI;

public class PiggyIndicator : MonoBehaviour
{
	private PlayerManager pManager;
	private Text mText;

	private void Awake()
	{
		pManager = GameObject.Find("PlayerManager").GetComponent<PlayerManager>();
		mText = this.transform.Find("Text").GetComponent<Text>();
	}

	private void Update()
	{
		mText.text = pManager.GetPiggyRemains4Select().ToString();
	}
}
