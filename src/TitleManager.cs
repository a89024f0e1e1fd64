/*
 * Shows a full-screen image when the title scene starts, holds it for COMPANY_SCREEN_DELAY
 * seconds, fades it out over COMPANY_SCREEN_FADETIME and then disables it. MoveToGame loads the
 * level-select scene.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;

public class TitleManager : MonoBehaviour {
	private RawImage companyScreen;

	void Awake(){
		companyScreen = GameObject.Find ("CompanyScreen").GetComponent<RawImage>();
	}

	// Use this for initialization
	void Start () {
		companyScreen.enabled = true;
		StartCoroutine ("StartRoutine");
	}

	public IEnumerator StartRoutine(){
		yield return new WaitForSeconds (MementoConstants.COMPANY_SCREEN_DELAY);
		companyScreen.CrossFadeAlpha (0.0f, MementoConstants.COMPANY_SCREEN_FADETIME, true);
		yield return new WaitForSeconds (MementoConstants.COMPANY_SCREEN_FADETIME);
		companyScreen.enabled = false;
			
	}

	public void MoveToGame(){
		Application.LoadLevel (MementoConstants.SCENENAME_LEVELSELECT);
	}
}
