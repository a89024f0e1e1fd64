using UnityEngine;

public class BoundBar4Title : MonoBehaviour {
	public float speed = 10;
	public bool dirRotation = true;

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
		// Spins around y at speed degrees per second, with direction set by dirRotation.
		int sign = (dirRotation ? 1 : -1);
		transform.Rotate (new Vector3 (0, sign * speed * Time.deltaTime, 0));
		
	}

	public void SetDirection(bool flag){
		dirRotation = flag;
	}
}
