using UnityEngine;

public class WarpZone : MonoBehaviour {

	public GameObject target;
	public MementoConstants.MEMENTO_COLORS mColor;
	
	void Awake() {
	}
	
	// Use this for initialization
	void Start () {
		Renderer tmpRender = GetComponent<Renderer>();
		tmpRender.material.color = MementoConstants.GetMementoColor(mColor);
	}
	
	// Update is called once per frame
	void Update () {
		// Spins only for appearance; GetTarget supplies the warp destination.
		transform.Rotate(new Vector3(0, MementoConstants.WARP_ROTATION_SPEED*Time.deltaTime, 0));
	}
	
	public GameObject GetTarget() {
		return target;
	}
}
