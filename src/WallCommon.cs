using UnityEngine;

/// <summary>
/// Tints this object's wall material with the player's theme color.
/// </summary>
public class WallCommon : MonoBehaviour {

    private PlayerManager playerManager;

	// Use this for initialization
	void Awake () {
        playerManager  = GameObject.Find("PlayerManager").GetComponent<PlayerManager>();
    }

    /// <summary>
    /// The color is read in Start, after every Awake, so PlayerManager is already cached;
    /// Renderer.material makes a per-object material copy.
    /// </summary>
    void Start () {
        Renderer _renderer = GetComponent<Renderer>();
        _renderer.material.color = MementoConstants.GetMementoColor(playerManager.GetThemeColor());
    }
    
    // Update is called once per frame
    void Update () {
	
	}
}
