/*
 * Sets this object's UI Text once on Start to the current level number and that level's chocolate
 * total, shown over the maximum of three per stage.
 */
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Level Indicator
/// 레벨에서 획득한 초코의 상황을 알려주는 지시자.
/// </summary>
public class LevelIndicator : MonoBehaviour
{
    private PlayerManager playerManager;
    
    void Start()
    {
        playerManager = GameObject.Find("PlayerManager").GetComponent<PlayerManager>();

        Text labelComp = GetComponent<Text>();

        labelComp.text = "LV #" + playerManager.GetCurrentLevel().ToString() 
            + " Clear\n" + playerManager.GetLevelTotalChoco(playerManager.GetCurrentLevel()).ToString()
            + "/" + (MementoConstants.STAGE_COUNT * 3).ToString();
    }
}
