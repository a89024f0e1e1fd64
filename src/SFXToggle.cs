/*
 * Shows an on or off icon that follows the sound manager's effects flag every frame. ToggleSFX
 * flips the flag, plays a click and asks the player manager to save.
 */
using UnityEngine;

public class SFXToggle : MonoBehaviour {
	
	SoundManager sManager;
	PlayerManager pManager;
	GameObject onImage;
	GameObject offImage;
	
	void Awake() {
		sManager = GameObject.Find("SoundManager").GetComponent<SoundManager>();
		pManager = GameObject.Find("PlayerManager").GetComponent<PlayerManager>();
		
		onImage = transform.Find("OnImage").gameObject;
		onImage.SetActive(false);
		offImage = transform.Find("OffImage").gameObject;
		offImage.SetActive(false);
	}
	
	void Update() {
		bool isEffective = sManager.IsSFXOn();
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
	
	public void ToggleSFX()
	{
        // Unlike the music toggle, the flag flips here before the click sound plays.
        sManager.ToggleSFXFlag();
		sManager.PlayButtonSound3();
		pManager.SaveData();
	}
}
