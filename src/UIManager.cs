/*
 * Controls the stage overlay UI: a black curtain, the slide-style stage menu, the guide texts, the
 * cookie display and an optional picture. Each Set menu method has the same structure. It shows
 * the curtain at alpha 0 and fades it up, activates StageMenu, sets its status and three texts
 * from TextManager, and writes the guide line. The matching Reset methods undo parts of that.
 * Curtain hiding is deferred with Invoke, and SetCurtainWithAlpha cancels that pending Invoke so a
 * new menu keeps its curtain.
 */
using UnityEngine;
using UnityEngine.UI;

public class UIManager : MonoBehaviour {

    private PlayerManager pManager;
    private SceneManager sManager;
    private GameObject btnExit;
    private GameObject clearConditionCircle;
    private StageMenu stageMenu;
    private TextManager textManager;
    private RawImage imgCurtain;
    private RawImage whiteCurtain;
    private Text stageText1;
    private Text stageText2;
    private GameObject successCookies;
    private RawImage imgPicture;

    /// <summary>
    /// Every lookup here is by exact object name, so renaming a scene object or child breaks
    /// startup with a null reference.
    /// </summary>
    void Awake() {
        pManager = GameObject.Find("PlayerManager").GetComponent<PlayerManager>();
        sManager = GameObject.Find("SceneManager").GetComponent<SceneManager>();
        

        stageMenu = transform.Find("StageMenu").GetComponent<StageMenu>();
        clearConditionCircle = transform.Find("ClearConditionCircle").gameObject;
        // One local variable is reused to fetch each child before taking its component.
        GameObject _curtain = transform.Find("BlackCurtain NoAni").gameObject;
        imgCurtain = _curtain.GetComponent<RawImage>();
        _curtain = transform.Find("WhiteCurtain").gameObject;
        whiteCurtain = _curtain.GetComponent<RawImage>();
        _curtain = transform.Find("StageText1").gameObject;
        stageText1 = _curtain.GetComponent<Text>();
        _curtain = transform.Find("StageText2").gameObject;
        stageText2 = _curtain.GetComponent<Text>();

        // Picture is optional; imgPicture stays null when it is absent, and SetAllClearMenu checks
        // for that.
        if (transform.Find("Picture") == null) { imgPicture = null; }
        else { imgPicture = transform.Find("Picture").GetComponent<RawImage>(); }

        textManager = GameObject.Find("TextManager").GetComponent<TextManager>();
        successCookies = GameObject.Find("SuccessCookies");
    }

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}

    /// <summary>
    /// The curtain starts at the UI alpha and fades to clear in scaled time. Bonus levels show a
    /// guide text, and other levels show the clear-condition circle.
    /// </summary>
    public void SetStartCurtain() {
        this.SetCurtainWithAlpha(MementoConstants.UI_CURTAIN_ALPHA);
        this.imgCurtain.CrossFadeAlpha(0f, MementoConstants.START_CURTAIN_DELAY, false);

        if(pManager.IsBonusLevel()) {
            this.stageText2.gameObject.SetActive(true);
            this.stageText2.text   = textManager.GetString("TXT_BONUS_STAGE_GUIDE");
        } else {
            this.clearConditionCircle.SetActive(true);
        }
    }

    public void ResetStartCurtain() {
            this.stageText2.gameObject.SetActive(false);
            this.clearConditionCircle.SetActive(false);
    }
    
    /// <summary>
    /// Setting alpha 0 with no duration and then fading up makes each menu fade in from fully
    /// clear. Passing true ignores Time.timeScale, so the fade runs even while the game is paused.
    /// </summary>
    public void SetPauseMenu() {
        this.SetCurtainWithAlpha(0f);
        this.imgCurtain.CrossFadeAlpha(MementoConstants.UI_CURTAIN_ALPHA, MementoConstants.PAUSE_MENU_DELAY, true);

        this.stageMenu.gameObject.SetActive(true);
        // Every menu except game over hides the cookie image, because only game over shows a
        // cookie price.
        this.stageMenu.HideCookieImage();
        this.stageMenu.SetMenuStatus(MementoConstants.STAGE_MENU_STATUS.PAUSE_MENU);
        stageText1.gameObject.SetActive(true);
        // In bonus levels the left and center slots swap roles: left continues, and there is no
        // refresh option.
        if (pManager.IsBonusLevel()) {
            this.stageMenu.SetLeftText(textManager.GetString("TXT_SMENU_CONTINUE"));
            this.stageMenu.SetCenterText(textManager.GetString("TXT_SMENU_PAUSE"));
            stageText1.text = textManager.GetString("TXT_BONUS_PAUSE_GUIDE");
        } else {
            this.stageMenu.SetLeftText(textManager.GetString("TXT_SMENU_REFRESH"));
            this.stageMenu.SetCenterText(textManager.GetString("TXT_SMENU_CONTINUE"));
            stageText1.text   = textManager.GetString("TXT_PAUSE_MENU_GUIDE");
        }
        this.stageMenu.SetRightText(textManager.GetString("TXT_SMENU_STAGE"));

    }

    /// <summary>
    /// The curtain is deactivated by Invoke after the same delay as its fade, so it disappears only
    /// once fully clear. The menu is activated before ResetValue and then hidden again.
    /// </summary>
    public void ResetPauseMenu() {
        this.imgCurtain.CrossFadeAlpha(0f, MementoConstants.PAUSE_MENU_DELAY, true);
        Invoke("ResetCurtain", MementoConstants.PAUSE_MENU_DELAY);
        this.stageMenu.gameObject.SetActive(true);
        this.stageMenu.ResetValue();
        this.stageMenu.gameObject.SetActive(false);
        this.stageText1.gameObject.SetActive(false);
    }

    /// <summary>
    /// Unlike ResetPauseMenu, this leaves the curtain exactly as it is.
    /// </summary>
    public void ResetPauseMenuOnly() {
        this.stageMenu.SendMessage("ResetValue");
        this.stageMenu.gameObject.SetActive(false);
        this.stageText1.gameObject.SetActive(false);
    }

    /// <summary>
    /// The reason string is shown as given, without going through TextManager.
    /// </summary>
    public void SetMissMenu(string reason) {
        this.SetCurtainWithAlpha(0f);
        this.imgCurtain.CrossFadeAlpha(MementoConstants.UI_CURTAIN_ALPHA, MementoConstants.MISS_MENU_DELAY, true);

        this.stageMenu.gameObject.SetActive(true);
        this.stageMenu.HideCookieImage();
        this.stageMenu.SetMenuStatus(MementoConstants.STAGE_MENU_STATUS.STAGE_MISS);
        this.stageMenu.SetLeftText(textManager.GetString("TXT_SMENU_TRYAGAIN"));
        this.stageMenu.SetCenterText(reason);
        this.stageMenu.SetRightText(textManager.GetString("TXT_SMENU_STAGE"));
        stageText1.gameObject.SetActive(true);
        stageText1.text   = textManager.GetString("TXT_MISS_MENU_GUIDE");
    }

    public void ResetMissMenu() {
        // The fade-out and delayed hide use the same delay as SetMissMenu's fade-in.
        this.imgCurtain.CrossFadeAlpha(0f, MementoConstants.MISS_MENU_DELAY, true);
        Invoke("ResetCurtain", MementoConstants.MISS_MENU_DELAY);
        this.stageMenu.SendMessage("ResetValue");
        this.stageMenu.gameObject.SetActive(false);
        this.stageText1.gameObject.SetActive(false);
    }

    public void SetSuccessMenu() {
        this.SetCurtainWithAlpha(0f);
        this.imgCurtain.CrossFadeAlpha(MementoConstants.UI_CURTAIN_ALPHA, MementoConstants.SUCCESS_MENU_DELAY, true);

        this.stageMenu.gameObject.SetActive(true);
        this.stageMenu.HideCookieImage();
        this.stageMenu.SetMenuStatus(MementoConstants.STAGE_MENU_STATUS.SUCCESS_MENU);
        this.stageMenu.SetLeftText(textManager.GetString("TXT_SMENU_NEXT"));
        this.stageMenu.SetCenterText(textManager.GetString("TXT_SMENU_CLEAR"));
        this.stageMenu.SetRightText(textManager.GetString("TXT_SMENU_STAGE"));
        stageText1.gameObject.SetActive(true);
        stageText1.text   = textManager.GetString("TXT_SUCCESS_MENU_GUIDE");
    }

    public void ResetSuccessMenu() {
    }

    /// <summary>
    /// The picture is made fully transparent at once and then fades to opaque. The cookie display
    /// receives whatever CheckCookieGain returns.
    /// </summary>
    public void SetAllClearMenu() {
        this.SetCurtainWithAlpha(0f);
        this.imgCurtain.CrossFadeAlpha(MementoConstants.UI_CURTAIN_ALPHA, MementoConstants.SUCCESS_MENU_DELAY, true);
        if(imgPicture != null) {
            this.imgPicture.gameObject.SetActive(true);
            this.imgPicture.CrossFadeAlpha(0f, 0, true);
            this.imgPicture.CrossFadeAlpha(1f, MementoConstants.SUCCESS_PICTURE_DELAY, true);
        }
        successCookies.SendMessage("DisplayCookies", sManager.CheckCookieGain());

        this.stageMenu.gameObject.SetActive(true);
        this.stageMenu.HideCookieImage();
        this.stageMenu.SetMenuStatus(MementoConstants.STAGE_MENU_STATUS.ALL_CLEAR_MENU);
        this.stageMenu.SetLeftText(textManager.GetString("TXT_SMENU_NEXT"));
        this.stageMenu.SetCenterText(textManager.GetString("TXT_SMENU_CLEAR"));
        this.stageMenu.SetRightText(textManager.GetString("TXT_SMENU_STAGE"));
        stageText1.gameObject.SetActive(true);
        // The guide line is cleared rather than hidden, so its object stays active.
        stageText1.text = string.Empty;
    }

    /// <summary>
    /// Only the cookies are hidden; the curtain and menu are left as they are.
    /// </summary>
    public void ResetAllClearMenu() {
        successCookies.SendMessage("HideCookies");
    }

    public void SetGameoverMenu() {
        this.SetCurtainWithAlpha(0f);
        this.imgCurtain.CrossFadeAlpha(MementoConstants.UI_CURTAIN_ALPHA, MementoConstants.GAMEOVER_MENU_DELAY, true);

        this.stageMenu.gameObject.SetActive(true);
        this.stageMenu.SetMenuStatus(MementoConstants.STAGE_MENU_STATUS.GAMEOVER_MENU);
        // The left slot shows the continue price as a number beside the cookie image, instead of a
        // localized word.
        this.stageMenu.SetLeftText(MementoConstants.CONTINUE_COOKIE_PAY.ToString());
        this.stageMenu.ShowCookieImage();
        this.stageMenu.SetCenterText(textManager.GetString("TXT_SMENU_GAMEOVER"));
        this.stageMenu.SetRightText(textManager.GetString("TXT_SMENU_STAGE"));
        stageText1.gameObject.SetActive(true);
        stageText1.text   = textManager.GetString("TXT_GAMEOVER_MENU_GUIDE");
    }

    /// <summary>
    /// The curtain is left in place, so FadeoutCurtain can clear it separately.
    /// </summary>
    public void ResetGameoverMenu() {
        this.stageMenu.SendMessage("ResetValue");
        this.stageMenu.gameObject.SetActive(false);
        this.stageText1.gameObject.SetActive(false);
    }


    /// <summary>
    /// The cookie count comes from the static BonusStageManager.gainCookie. The left label reads
    /// next while piggy remains are above zero and end otherwise. The center label reads good for
    /// any positive gain and fail for zero or below.
    /// </summary>
    public void SetBonusResultMenu() {
        successCookies.SendMessage("DisplayCookies", BonusStageManager.gainCookie);

        this.SetCurtainWithAlpha(0f);
        this.imgCurtain.CrossFadeAlpha(MementoConstants.UI_CURTAIN_ALPHA, MementoConstants.SUCCESS_MENU_DELAY, true);

        this.stageMenu.gameObject.SetActive(true);
        this.stageMenu.HideCookieImage();
        this.stageMenu.SetMenuStatus(MementoConstants.STAGE_MENU_STATUS.BONUS_RESULT_MENU);
        if(pManager.GetPiggyRemains() > 0) {
            this.stageMenu.SetLeftText(textManager.GetString("TXT_SMENU_NEXT"));
        } else {
            this.stageMenu.SetLeftText(textManager.GetString("TXT_SMENU_END"));
        }

        if(BonusStageManager.gainCookie > 0) {
            this.stageMenu.SetCenterText(textManager.GetString("TXT_SMENU_GOOD"));
        } else {
            this.stageMenu.SetCenterText(textManager.GetString("TXT_SMENU_FAIL"));
        }
        this.stageMenu.SetRightText(textManager.GetString("TXT_SMENU_STAGE"));
        stageText1.gameObject.SetActive(true);
        stageText1.text   = textManager.GetString("TXT_BONUS_RESULT_MENU_GUIDE");
    }

    public void ResetBonusResultMenu() {
        successCookies.SendMessage("HideCookies");
    }
    
    private void SetCurtainWithAlpha(float alpha) {
        // A pending ResetCurtain from an earlier menu would hide the curtain this one shows.
        CancelInvoke("ResetCurtain");
        this.imgCurtain.gameObject.SetActive(true);
        // A zero duration applies the alpha immediately, giving the later fade a known starting
        // value.
        this.imgCurtain.CrossFadeAlpha(alpha, 0f, true);
    }

    /// <summary>
    /// This is invoked by name through Invoke, so renaming the method silently breaks every delayed
    /// curtain hide.
    /// </summary>
    private void ResetCurtain() {
        this.imgCurtain.gameObject.SetActive(false);
    }

    private void SetWhiteCurtainWithAlpha(float alpha) {
        this.whiteCurtain.gameObject.SetActive(true);
        this.whiteCurtain.CrossFadeAlpha(alpha, 0f, true);
    }
    
    private void ResetWhiteCurtain() {
        this.whiteCurtain.gameObject.SetActive(false);
    }

    /// <summary>
    /// This reuses the game-over delay for both the fade and the delayed deactivation.
    /// </summary>
    public void FadeoutCurtain() {
        this.imgCurtain.CrossFadeAlpha(0f, MementoConstants.GAMEOVER_MENU_DELAY, true);
        Invoke("ResetCurtain", MementoConstants.GAMEOVER_MENU_DELAY);
    }

    /// <summary>
    /// The white curtain fades out over the tutorial delay before its object is deactivated.
    /// </summary>
    public void FadeoutWhiteCurtain() {
        this.whiteCurtain.CrossFadeAlpha(0f, MementoConstants.TUTORIAL_CURTAIN_DELAY, true);
        Invoke("ResetWhiteCurtain", MementoConstants.TUTORIAL_CURTAIN_DELAY);
    }

    /// <summary>
    /// The theme color is applied to the clear-condition circle and the stage menu's slider handle,
    /// found through fixed child paths.
    /// </summary>
    public void UpdateThemeColor2UI(MementoConstants.MEMENTO_COLORS _mcolor) {
        Color _setColor = MementoConstants.GetMementoColor(_mcolor);
        RawImage _clearImage = transform.Find("ClearConditionCircle").GetComponent<RawImage>();
        _clearImage.color = _setColor;
        Image _stageMenuHandleImage = transform.Find("StageMenu").Find("Handle Slide Area").Find("Handle").GetComponent<Image>();
        _stageMenuHandleImage.color = _setColor;
    }

    /// <summary>
    /// This only activates the TutorialImages child when one exists; with no such child the call
    /// does nothing.
    /// </summary>
    public void SetTutorial(int level, int stage) {
        Transform _trans = transform.Find("TutorialImages");
        if (_trans != null) {
            _trans.gameObject.SetActive(true);
        }
    }

    public void ResetTutorial() {
        Transform _trans = transform.Find("TutorialImages");
        if (_trans != null) {
            _trans.gameObject.SetActive(false);
        }
    }

}
