/*
 * Turns the child "HoldNeedle" to a given angle about the vertical axis, replacing its whole local
 * rotation.
 */
using UnityEngine;

public class HoldBar : MonoBehaviour {
	
	GameObject mNeedle;
	
	void Awake() {
		mNeedle = transform.Find("HoldNeedle").gameObject;
	}
	
	// Use this for initialization
	void Start () {
	
	}
	
	void FixedUpdate() {
		
	}
	
	public void SetNeedleAngle(float angle) {
		mNeedle.transform.localEulerAngles = new Vector3(0, angle, 0);
	}
}
