/*
 * Caches the renderer on Awake so SetColor can tint its material later.
 */
using UnityEngine;

public class PiggyBody : MonoBehaviour {

	Renderer render;
	// Use this for initialization
	void Awake () {
		render = GetComponent<Renderer>();
	}
	
	void Start () {
		
	}

	void Update () {
		
	}

	public void SetColor(Color _color){
		// Reading material gives this renderer its own copy, so shared materials stay untouched.
		render.material.color = _color;
	}
}
