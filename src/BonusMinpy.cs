using UnityEngine;

/// <summary>
/// Serves only as the pickup prefab's component; the pickups are tracked by the "BonusMinpy" tag.
/// </summary>
public class BonusMinpy : MonoBehaviour {
 
	// Use this for initialization
	void Start () {
		
	}
	
	// Update is called once per frame
	void Update () {
	}
}
