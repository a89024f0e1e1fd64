/*
 * Slides a menu panel down from its resting height and back, freezing the game while it is open.
 * StartDropdown sets the time scale to 0, pauses play time and picks the menu from a reason
 * string. Update moves the panel each frame, and EndDropdown starts the return. When the panel
 * reaches its resting height, Update restores the time scale and resumes play time. The panel also
 * passes cookie and remain deltas on to its child indicators.
 */
using UnityEngine;
using UnityEngine.UI;

public class DropdownPanel : MonoBehaviour {

	SceneManager sManager;
    UIManager uManager;
	GameObject successRate;

    DDCookieIndicator cookieIndicator;
    RemainIndicator remainIndicator;
	
	bool isDropdowning;
	bool isReturning;
    bool isDown;
	
	float originalYPos;
	float downYPos;
	
	void Awake() {
        sManager = GameObject.Find("SceneManager").GetComponent<SceneManager>();
        uManager = GameObject.Find("UICanvas").GetComponent<UIManager>();

		successRate = transform.Find("SuccessRate").gameObject;

        cookieIndicator = transform.Find("CookieIndicator").GetComponent<DDCookieIndicator>();
        remainIndicator = transform.Find("RemainIndicator").GetComponent<RemainIndicator>();

        originalYPos = transform.localPosition.y;
		// Example: with a rate of 0.25, a panel resting at y 400 stops at 300.
		downYPos = originalYPos * (1.0f-MementoConstants.DROPDOWN_RATE);
	}
	
	void Start () {
		isDropdowning = false;
		isReturning = false;
        isDown = false;
	}
	
	// Update is called once per frame
	void Update () {
        if(isDropdowning || isReturning)
        {
            float yPos = transform.localPosition.y;

            if(isDropdowning) {
                // A fixed step per frame, not scaled by Time.deltaTime, is what keeps the panel
                // moving while the time scale is 0.
                yPos -= MementoConstants.DROPDOWN_SPEED;
            }
            if(isReturning) {
                yPos += MementoConstants.DROPDOWN_SPEED;
            }

            // Going past either end snaps to that end and stops the motion, and only reaching the
            // top unfreezes the game.
            if(yPos < downYPos)
            {
                yPos = downYPos;
                isDropdowning = false;
                isDown = true;
            }
            if(yPos > originalYPos)
            {
                yPos = originalYPos;
                isReturning = false;
                isDown = false;
                Time.timeScale = 1.0f;
                sManager.ResumePlayTime();			
            }

            transform.localPosition = new Vector3(transform.localPosition.x, yPos, transform.localPosition.z);
		}
	}
	
	public void StartDropdown(string reason="pause") {
        if(isDropdowning || isReturning)
            return;
        // A pause request is ignored while already paused, but result and miss reasons still open
        // the panel.
        if(reason=="pause" && sManager.isPaused() == true)
            return; 
        
		isDropdowning = true;
		Time.timeScale = 0.0f;
		
        if(reason=="pause")
        {
		    uManager.SetPauseMenu();
        }
        else if(reason=="all_clear")
        {
            uManager.SetAllClearMenu();
        }
        else if(reason=="gameover")
        {
            uManager.SetGameoverMenu();
        }
        else if(reason == "bonus_result")
        {
            uManager.SetBonusResultMenu();
        }
        else // 미션 페널티 실패
        {
            // Any reason not matched above is handed to the miss menu as its text.
            uManager.SetMissMenu(reason);
        }

        sManager.PausePlayTime();
	}

	public void EndDropdown() {
        // Closing works only once the panel is fully down and not moving.
        if(isDropdowning || isReturning || isDown == false)
            return;

		isReturning = true;
        uManager.ResetPauseMenu();

        if(sManager.IsBonusStage())
        {
            uManager.ResetBonusResultMenu();
        }
	}

    public void EndDropdownOnlyMenu() {
        if(isDropdowning || isReturning || isDown == false)
            return;

		isReturning = true;
        uManager.ResetPauseMenuOnly();
        // Unlike EndDropdown, this resets the pause and all-clear menus but never the bonus result
        // menu.
        uManager.ResetAllClearMenu();
    }

    public bool IsMoving() {
        return isDropdowning || isReturning;
    }
	
	public void UpdateEtcCounter() {
		successRate.SendMessage("UpdateText");
	}

    public void SetCookieIndicatorDelta(int delta_cookie) {
        // The sign is dropped, so -5 and 5 both display as 5.
        if(delta_cookie < 0)
        {
            cookieIndicator.SetDeltaText(Mathf.Abs(delta_cookie).ToString());
        }
        else
        {
            cookieIndicator.SetDeltaText(delta_cookie.ToString());
        }
    }

    public void SetRemainsIndicatorDelta(int delta_remain) {
        if(delta_remain < 0)
        {
            remainIndicator.SetDeltaText(Mathf.Abs(delta_remain).ToString());
        }
        else
        {
            remainIndicator.SetDeltaText(delta_remain.ToString());
        }
    }
	
	public void ResetDeltaIndicators() {
		cookieIndicator.SetDeltaText(string.Empty);
		remainIndicator.SetDeltaText(string.Empty);
	}
	
	public void UpdateThemeColor2UI(MementoConstants.MEMENTO_COLORS _mcolor) {
		Color color = MementoConstants.GetMementoColor(_mcolor);
		
		Image img = transform.Find("MissionIndicator").GetComponent<Image>();
		img.color = color;
	
	}
}
