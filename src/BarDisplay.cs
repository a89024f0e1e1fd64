/*
 * Looks up the shared PlayerManager in Awake, then each frame spawns the current level's bar
 * prefab at the origin whenever none exists, so a destroyed bar is re-created.
 */
using UnityEngine;

/// <summary>
/// Bar Display
/// 
/// 레벨에 따른 장애물을 표시하는 스크립트입니다.
/// </summary>
public class BarDisplay : MonoBehaviour
{
    public GameObject[] displayBar;
    private PlayerManager pManager;
    private GameObject mDisplay;

    private void Awake()
    {
        pManager = GameObject.Find("PlayerManager").GetComponent<PlayerManager>();
    }

    void Update()
    {
        if (mDisplay == null)
        {
            SetDisplay();
        }
    }
 
    private void SetDisplay()
    {
        int level = pManager.GetCurrentLevel();

        // Levels count from 1 here: level 1 selects displayBar[0].
        mDisplay = Instantiate(displayBar[level - 1], Vector3.zero, Quaternion.identity);
    }
}
