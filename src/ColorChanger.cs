/*
 * Paints the object's material in Start with the palette color chosen by mMementoColor, and
 * reports that color and its enum value to callers.
 */
using UnityEngine;


public class ColorChanger : MonoBehaviour {
	public MementoConstants.MEMENTO_COLORS mMementoColor;
	
	Color mColor;
	Renderer mRenderer;
	
	void Awake() {
		mRenderer = GetComponent<Renderer>();
		// Until Start runs, GetColor returns black.
		mColor = Color.black;
	}
	
	// Use this for initialization
	void Start () {
		SetColor();
	}
	
	// Update is called once per frame
	void Update () {
	
	}
	
	void SetColor() {
		mColor = MementoConstants.GetMementoColor(mMementoColor);
		mRenderer.material.color = mColor;
		
	}
	
	public Color GetColor() {
		return mColor;
	}
	
	public MementoConstants.MEMENTO_COLORS GetMementoColor() {
		return mMementoColor;
	}
}
