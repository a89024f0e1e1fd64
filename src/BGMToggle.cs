/*
 * Shows an on or off icon that follows the sound manager's music flag every frame. ToggleBGM plays
 * a click, flips the flag and asks the player manager to save.
 */
using UnityEngine;

public class BGMToggle : MonoBehaviour {
	
	SoundManager sManager;
	PlayerManager pManager;
	GameObject onImage;
	GameObject offImage;
	
	void Awake() {
		sManager = GameObject.Find("SoundManager").GetComponent<SoundManager>();
		pManager = GameObject.Find("PlayerManager").GetComponent<PlayerManager>();
		
		onImage = transform.Find("OnImage").gameObject;
		// Both icons start hidden, and the first Update shows the one that matches the flag.
		onImage.SetActive(false);
		offImage = transform.Find("OffImage").gameObject;
		offImage.SetActive(false);
	}
	
	void Update() {
		bool isEffective = sManager.IsMusicOn();
		if(isEffective == true)
		{
			onImage.SetActive(true);
			offImage.SetActive(false);
		}
		else
		{
			onImage.SetActive(false);
			offImage.SetActive(true);
		}
	}
	
	public void ToggleBGM()
	{
		sManager.PlayButtonSound3();
		sManager.ToggleMusicFlag();
		pManager.SaveData();
	}
}
