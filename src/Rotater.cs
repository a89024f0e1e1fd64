using UnityEngine;

public class Rotater : MonoBehaviour {

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
		// Spins around y at a constant angular speed that does not depend on frame rate.
		transform.Rotate(new Vector3(0, MementoConstants.DEFAULT_ROTATION_SPEED*Time.deltaTime, 0));
	}
}
