/*
 * Builds nested exit rings that act as a countdown. FixedUpdate removes the outermost ring each
 * stepoutTime seconds of play time and reports a time-over miss when the innermost one goes.
 * Update fades the ring that is next to go and opens the pause panel when any ring is clicked.
 * Both methods share startTime, which restarts at each step.
 */
using UnityEngine;
using System.Collections.Generic;

public class Exit : MonoBehaviour {
	
	public GameObject pfExitCircle;

    SceneManager sceneManager;
    TextManager textManager;
    SoundManager soundManager;
	
	Color realColor;
	public float deltaSize = 0.5f;
	
	
	public int countStep = 5;
	public float stepoutTime = 10.0f;
	public float effectSpeed = 0.02f;
	public MementoConstants.MEMENTO_COLORS mColor = MementoConstants.MEMENTO_COLORS.RED;
	
	GameObject[] exitCircle = null;
	int indexLastCircle;
	float startTime;
	
	int penaltyStep;

	
	void Awake () {
        sceneManager = GameObject.Find("SceneManager").GetComponent<SceneManager>();
		textManager = GameObject.Find("TextManager").GetComponent<TextManager>();
        soundManager = GameObject.Find("SoundManager").GetComponent<SoundManager>();

		exitCircle = null;
	}
	
	// Use this for initialization
	void Start () {
		realColor = MementoConstants.GetMementoColor(mColor);
		startTime = sceneManager.GetPlayTime ();
		
		InitExit();
	}	
	
	void FixedUpdate() { 
		if(sceneManager.isPaused() == true || sceneManager.IsBonusStage() == true)
		{
			return;
		}
	
		float tmpTime =sceneManager.GetPlayTime()-startTime;
		
		if(countStep < 1) {
            sceneManager.PausePlayTime();
			sceneManager.MissProcess(textManager.GetString("TXT_SMENU_TIMEOVER"));
		} else if(tmpTime > stepoutTime) {
            int i;
            // Scans from the outermost index down and removes the first ring still present.
            for (i=countStep-1; i>=0; i--)
            {
			    if(exitCircle[i] != null) {
				    Destroy(exitCircle[i]);
				    exitCircle[i] = null;
				    indexLastCircle = i-1;
                    break;
			    }
		    }
			// Adding the elapsed time moves startTime up to the current play time, so the next
			// step's clock starts over.
			startTime += tmpTime;
			// i ends at 0 when the innermost ring was the one removed, or at -1 when none was
			// left. Example: 5 rings of 10 seconds each give the miss at 50 seconds, which matches
			// GetTotalTime.
			if(i <= 0) {
                sceneManager.PausePlayTime();
				sceneManager.MissProcess(textManager.GetString("TXT_SMENU_TIMEOVER"));
			}
		}
	}
	
	void Update() {
        float tmpTime = sceneManager.GetPlayTime()-startTime;
		if(indexLastCircle >= 0 && sceneManager.IsBonusStage()==false && exitCircle[indexLastCircle] != null) {
			Renderer tmpRender = exitCircle[indexLastCircle].GetComponent<Renderer>();
			Color tmpColor = tmpRender.material.GetColor("_Color");
			// Example: 4 seconds into a 10-second step, the alpha is 0.6.
			tmpColor.a = Mathf.Min(1.0f-tmpTime/stepoutTime, 1.0f);
			tmpRender.material.SetColor("_Color", tmpColor);
		}
		
		if(CheckMouseDown() == true) {
			GameObject dropdownObj = GameObject.Find("DropdownPanel");

            if(dropdownObj == null || dropdownObj.transform == null)
            {
                Debug.Log ("Null");
            }

            soundManager.PlayButtonSound2();
			dropdownObj.SendMessage("StartDropdown", "pause");
		}
	}
	
	
	public int GetPenaltyStep() {
		return penaltyStep;
	}
	
	public void SetPenaltyStep(int step) {
		penaltyStep = step;
	}
	
	public int GetTotalTime() {
		return (int)(stepoutTime*countStep);
	}
	
	public void RestartExit() {
		InitExit();
	}
	
	
	public void UpdateExitData() {
		// If the penalty leaves fewer than 1 step, the rings are not rebuilt, and FixedUpdate's
		// countStep check reports the miss.
		countStep = countStep - penaltyStep;
		if(countStep >= 1) {
			DestroyAllCircles();
			
			realColor = MementoConstants.GetMementoColor(mColor);			
			startTime = sceneManager.GetPlayTime ();
		
			InitExit();
		}
	}
	
	public int CheckExitCollider(List<Collider> coll_list) {
		if(coll_list.Count <= 0)
			return -1;
		
		// Rings are checked from index 0, the smallest, so the innermost touched ring wins.
		for(int i=0; i<exitCircle.Length; i++) {
			foreach(Collider coll in coll_list) {
				if(exitCircle[i] == coll.gameObject) {
					return i;
				}
			}
		}
		
		return -1;
	}
	
	
	void DestroyAllCircles() {
		if(exitCircle == null)
		{
			return;
		}
		
		for(int i=0; i<exitCircle.Length; i++)
		{
			if(exitCircle[i] != null) 
			{
				Destroy(exitCircle[i]);
			}
		}
	}
	
	void InitExit() {
		DestroyAllCircles();
		exitCircle = new GameObject[countStep];
		Vector3 tmpScale;
		for(int i=0; i<countStep; i++) {
			exitCircle[i] = Instantiate(pfExitCircle, transform.position, Quaternion.identity);
			exitCircle[i].transform.parent = transform;
			Renderer tmpRender = exitCircle[i].GetComponent<Renderer>();
				
			// Each ring is deltaSize wider in x and z than the one before, so index 0 is the
			// innermost.
			tmpScale.x = exitCircle[i].transform.localScale.x+deltaSize*i;
			tmpScale.y = exitCircle[i].transform.localScale.y;
			tmpScale.z = exitCircle[i].transform.localScale.z+deltaSize*i;
			exitCircle[i].transform.localScale = tmpScale;
			
			float rOuterOld = tmpRender.material.GetFloat("_OuterRadius");
			float rInnerOld = tmpRender.material.GetFloat("_InnerRadius");
			float rUseOld = rOuterOld - rInnerOld;
			// The outer-minus-inner radius gap is scaled by 3 over the new x scale. Example: a gap
			// of 0.2 on a ring scaled to 6 becomes 0.1.
			rUseOld = rUseOld * (3.0f / tmpScale.x);
			tmpRender.material.SetFloat("_OuterRadius", rInnerOld+rUseOld);
	
			// The prefab material's alpha is kept while the palette color is applied.
			realColor.a = tmpRender.material.color.a;
			tmpRender.material.SetColor("_Color", realColor);
		}
		
		indexLastCircle = countStep-1;
	}
	
	bool CheckMouseDown() {
		if(Input.GetMouseButtonDown(0) == false) {
			return false;
		}
	
		Ray ray = Camera.main.ScreenPointToRay(Input.mousePosition);
		RaycastHit hit;
		for(int i=countStep-1; i>=0; i--) {
			if(exitCircle[i] != null) {
				SphereCollider tmpColl = exitCircle[i].GetComponent<SphereCollider>();
				// Collider.Raycast tests only this ring's collider, so other objects in front do
				// not block the click.
				if(tmpColl.Raycast(ray, out hit, MementoConstants.CAMRAY_LENGTH) == true) {
					return true;
				}
			}
		}
		return false;
	}
}
