using UnityEngine;

/// <summary>
/// Game-wide tuning values, save keys, scene names and colours; changing a SAVE key makes existing
/// saved data unreadable under the old key.
/// </summary>
public class MementoConstants : MonoBehaviour {
    
    /// <summary>
    /// A piggy regenerates every 300 seconds, i.e. 5 minutes.
    /// </summary>
    public static double PIGGY_REGEN_SECOND = 300;

    /// <summary>
    /// Colour indices feed GetMementoColor; keep the order if the values are saved or compared as
    /// numbers.
    /// </summary>
    public enum MEMENTO_COLORS
    {
        WHITE = 0,
        BLACK,
        RED,
        ORANGE,
        YELLOW,
        GREEN,
        BLUE,
        PURPLE,
        GRAY,

        /// <summary>
        /// Dark gray used for circles that are not open.
        /// </summary>
        GRAY4CLOSE,
    }

    /*** START SCENE BASIC DEFINITION ***/
    public static float COMPANY_SCREEN_DELAY = 1f;
    public static float COMPANY_SCREEN_FADETIME = 0.5f;

    /*** SAVE CONSTANTS ***/
    public static string SAVE_VER_KEY                   = "SAVE_VER";
    /// <summary>
    /// Renaming these keys loses the progress stored under the old names.
    /// </summary>
    public static string SAVE_LEVEL_STATUS_KEY          = "LEVEL_STATUS_KEY";
    public static string SAVE_STAGE_STATUS_KEY          = "STAGE_STATUS_KEY";
    public static string SAVE_STAGE_CHOCOGAIN_KEY       = "STAGE_CHOCOGAIN_KEY";
    public static string SAVE_COOKIE_KEY                = "COOKIE";
    public static string SAVE_PIGGY_REMAIN_KEY          = "PIGGY_REMAIN";
    public static string SAVE_LAST_FULL_TIME            = "LAST_FULLTIME";
    public static string SAVE_TRY_COUNT_KEY             = "TOTAL_TRY";
    public static string SAVE_SUCCESS_COUNT_KEY         = "TOTAL_SUCCESS";
    public static string SAVE_BGM_ONOFF                 = "BGM_ONOFF";
    public static string SAVE_SFX_ONOFF                 = "SFX_ONOFF";
    public static string SAVE_FIRSTLEVELSELECT_FLAG     = "FIRSTLEVELSELECT_FLAG";
    public static string SAVE_FIRSTSTAGESELECT_FLAG     = "FIRSTSTAGESELECT_FLAG";
    /// <summary>
    /// Written under SAVE_VER_KEY to tell save formats apart.
    /// </summary>
    public static float SAVE_VERSION_ALPHA              = 0.1f;

    /*** TEXT DATA ALL ***/
    public static string TEXT_FILE_PATH = "DataFiles/memento_text";
    /// <summary>
    /// Column index of each language in the text data file.
    /// </summary>
    public static int LOCALIZE_ENGLISH  = 0;
    public static int LOCALIZE_KOREAN   = 1;
    public static int LOCALIZE_JAPANESE = 2;

    /*** STAGE BASICS ***/
    public static string SCENENAME_TITLE        = "Title";                        // Scene Name for Title
    public static string SCENENAME_STAGESELECT  = "StageSelect";                  // Scene Name for StageSelect
    /// <summary>
    /// Stage scene names join prefix, level and stage with SCENENAME_MID_SYMBOL.
    /// </summary>
    public static string SCENENAME_PREFIX       = "Stage";                      // Stage Name common prefix
    public static string SCENENAME_MID_SYMBOL   = "_";                          // Middle symbol for combine Scene Name
    
    /*** LEVEL SELECT SCENE BASIC DEFINITION ***/
    public static float LEVELSELECT_STARTEFFECT_DELAY = 1f;
    public static string SCENENAME_LEVELSELECT  = "LevelSelect";              // Scene Name for LevelSelect
    /// <summary>
    /// LevelSelectManager expects exactly this many LevelCircle children, indices 0 to 7.
    /// </summary>
    public static int LEVEL_COUNT               = 8;                          // How many Levels will be contained in Memento
    /// <summary>
    /// A zoom lasts about this many seconds, since the distance is divided by it to get a
    /// per-second speed.
    /// </summary>
    public static float LEVEL_SELECT_EFFECT_STEP = 0.5f;                        // Step for LevelSelect Magnification step will made
    /// <summary>
    /// Both the board offset and the final scale use this factor.
    /// </summary>
    public static float LEVEL_SELECT_EFFECT_ZOOM_SIZE = 2f;                     // Magnification after LevelSelect circle Effect

    /*** STAGE SELECT SCENE BASIC DEFINITION ***/
    public static int STAGE_COUNT               = 10;                           // How many Stages will be contained in LevelSelect
    public static float STAGE_SELECT_EFFECT_ZOOM_DELTA = 2.5f;                  // Magnification after StageSelect circle Effect

    /*** DIAL & NEEDLE BASIC DEFINITION ***/
    public static float DIAL_RETURN_SPEED   = 10f;                              // Speed for dial returning efffect
    public static float DIAL_LIMIT_DISTANCE = 7f;                               // After dial over this, dial is disapperd
    public static float SELECT_ON_DISTANCE  = 1.3f;                             // Distance for select stage circle on when dial move
    public static string TUTORIAL_STAGE_TEXT = "T";                             // For Tutorial Stage - link to Multi Language
    public static float DIAL_FADE_SPEED     = 1.5f;                             // Fading Defintion;
    public static float DIAL_FADE_WAIT      = 2f;                               // Fading waiting
    
    /*** Stage Resource ***/
	public static float NOPIGGY_CURTAIN_ALPHA   = 0.8f;								// Alpha for nopiggy curatin
	public static float NOPIGGY_CURTAIN_DELAY   = 0.5f;                             // Delay for nopiggy curtain
	public static float CAMRAY_LENGTH           = 25f;                              // Camera's veiw size
    public static float MIN_SIZE_REMAIN_COUNTER = 0.5f;                             // Minimum Size of Piggy Counter Number
    public static float REMAIN_COUNTER_EFFECT_SPEED = 5f;                           // Speed of effect for remain counter number on screen
    public static float GUIDELINE_LENGTH        = 40f;                              // Length of trajectory when first play
    public static int MAX_GUIDE_POINT           = 1;                                // Maximum Poing(Triangle) counter in trajectory
    public static float DEFAULT_ROTATION_SPEED = -30f;                              // Speed of target object's rotation as default
    public static float DELTA4WARP_EFFECT = 0.04f;                                  // Delta for color for warp bar
    public static float DELTA_EFFECT_DELAY = 0.1f;                                  // Delta for magnify bar effect to made delay in start
    public static float WARP_ROTATION_SPEED = 30f;                                  // Speed for warp hole rotation
    public static float DELTA4COLOR_CHANGE = 0.1f;                                  // Delta for change alpha to paint his color
    public static float DELTA4HOLDBAR = 0.1f;                                       // Delta for increase or decrease size of magnified holdbar
    public static float HOLD_NEEDLE_SPEED = 200f;                                   // Speed for magnified holdbar' s needle move
    public static float MAGNIFY_RATE = 1.7f;                                        // For magnitify bar magnify
    public static float RESTART_STAGE_DELAY     = 3f;                               // Restart game wait time
    public static float ANI_RESET_DELAY         = 3f;                               // Animation Delay
    public static float PIGGY_POS_MINX          = -12f;                             // MIN X Posistion Value to spawn piggy
    public static float PIGGY_POS_MAXX          = 12f;                              // MAX X Posistion Value to spawn piggy
    public static float PIGGY_POS_MINY          = -20f;                             // MIN Y Posistion Value to spawn piggy
    public static float PIGGY_POS_MAXY          = 20f;                              // MAX Y Posistion Value to spawn piggy
    public static float PIGGY_TAIL_REMAIN_TIME    = 1.5f;                           // Time of Tail reamin for follow Piggy
	/// <summary>
	/// Piggies available per stage.
	/// </summary>
	public static int MAX_PIGGY_COUNT           = 5;                                // Maximum Piggy can contain in one Stage
    public static int BONUS_PIGGY_MAX_COUNT     = 3;						        // Maximum Bonus Piggy can contain in BonusStage
	public static int RANDOM_RANGE_X            = 5;                                // For Settle Piggy with random x vector
	public static int RANDOM_RANGE_Y            = 10;                               // For Settle Piggy with random y vector

	/*** Bar Object Constants ***/
	public static float BAR_TERRITORY = 3f;											// Minimum Distance between Bars
	public static float ARRIVAL_CHECK_VALUE = 0.5f;                                 // Arrival Check Value for moving object
	public static int RELOCATE_FORCE_END_COUNTER = 50;                              // Relocation dead

    /// <summary>
    /// Cookie threshold; the bonus level opens only while the player holds fewer than this.
    /// </summary>
    public static int CONTINUE_COOKIE_PAY       = 10;                               // If user pay this, stage are opend 
    public static float DROPDOWN_SPEED = 25;											// Constant Value for Object moving smooth
	public static float DROPDOWN_RATE = 0.35f;                                          // Constant Value for Object moving smooth
	
	public static float DELTATEXT_DELAY             = 5f;                           // UI - Help Instruction Appeared as if closed after this time

	/*** UI ***/
	public static float UI_CURTAIN_ALPHA    = 0.9f;									// Alpha Value for UI Curtain
	public static float START_CURTAIN_DELAY = 0.5f;                                 // Start Curtain Delay
	public static float STAGE_MENU_DELAY    = 0.5f;                                 // Stage Menu Delay
	public static float MISS_MENU_DELAY     = 0.3f;                                 // Miss Menu Delay
	public static float PAUSE_MENU_DELAY    = 0.3f;									// Pause Menu Delay
	public static float SUCCESS_MENU_DELAY  = 0.3f;                                 // Success Menu Delay
	public static float GAMEOVER_MENU_DELAY = 0.3f;                                 // Gameover Menu Delay
	public static float SUCCESS_PICTURE_DELAY = 3f;                                 // Success Clear Animation Wait
	public static float TUTORIAL_CURTAIN_ALPHA = 0.8f;								// Tutorial Curtain alpha value
    public static float TUTORIAL_CURTAIN_DELAY = 0.2f;								// Tutorial Curtain Delay

    /*** SOUND ***/
    public  static string SOUND_BUTTON01           = "SOUND_BUTTON01";              // Button Clicked Sound 1
    public  static string SOUND_BUTTON02           = "SOUND_BUTTON02";              // Button Clicked Sound 2
    public  static string SOUND_STAGE_SELECT       = "SOUND_STAGE_SELECT";          // Stage Selected - Effect
    public  static string SOUND_DIAL_ROTATE        = "SOUND_DIAL_ROTATE";           // StageSelect Dial grab and rotate
    public static string SOUND_STAGE_START = "SOUND_STAGE_START";					// Dial Rotated - Start Stage
    public static string SOUND_STAGE_SUCCESS = "SOUND_STAGE_SUCCESS";               // Stage cleared
    public static string SOUND_STAGE_FAIL = "SOUND_STAGE_FAIL";						// Stage Failed
	public static string SOUND_PIGGY_SHOOT = "SOUND_PIGGY_SHOOT";                   // Piggy shoot by user in Game
	public static string SOUND_BAR_SELECT = "SOUND_BAR_SELECT";						// Bar Select Sound Effect
	public static string SOUND_ARROW_BAR = "SOUND_ARROW_BAR";                       // Sound for arrow bar
	public static string SOUND_BOUND_BAR = "SOUND_BOUND_BAR";                       // Sound for bounds bar
	public static string SOUND_COLOR_CHANGER = "SOUND_COLOR_CHANGER";               // Sound for colorchanger bar;
	public static string SOUND_MAGNIFY_BAR = "SOUND_MAGNIFY_BAR";                   // Sound for magnify bar
    public static string SOUND_PIGGY_ABSORB = "SOUND_PIGGY_ABSORB";                 // Sound for piggy absorball
	public static string SOUND_BONUS_MINPY_HIT = "SOUND_BONUS_MINPY_HIT";           // Sound for bonus minipy hit
	public static string SOUND_PULL_SLING = "SOUND_PULL_SLING";						// Sound for pull sling
	public static string SOUND_WARP_IN = "SOUND_WARP_IN";                            // Sound for warp in

	public static float SLING_SOUND_SPEED = 0.3f;                                   // Speed threshold for play sling sound

	// Memento Color;
	public static Color GetMementoColor(MEMENTO_COLORS col)
	{
		Color result = Color.black;
		switch (col)
		{
			case MEMENTO_COLORS.WHITE:
				result = Color.white;											
				break;
			case MEMENTO_COLORS.BLACK:
				result = Color.black;											
				break;
			case MEMENTO_COLORS.RED:
				// Colours are given as 0-255 bytes divided by 255 because Unity colours run from 0
				// to 1.
				result = new Color(229f / 255f, 38f / 255f, 50f / 255f);                        
				break;
			case MEMENTO_COLORS.ORANGE:
				result = new Color(242f / 255f, 145f / 255f, 0f / 255f);                        
				break;
			case MEMENTO_COLORS.YELLOW:
				result = new Color(1f, 206f / 255f, 75f / 255f);              				
				break;
			case MEMENTO_COLORS.GREEN:
				result = new Color(0f / 255f, 173f / 255f, 94f / 255f);                      
				break;
			case MEMENTO_COLORS.BLUE:
				result = new Color(70f / 255f, 107f / 255f, 177f / 255f);                           
				break;
			case MEMENTO_COLORS.PURPLE:
				result = new Color(60f / 255f, 47f / 255f, 169f / 255f);                         
				break;
			case MEMENTO_COLORS.GRAY:
				result = new Color(105f / 255f, 91f / 255f, 136f / 255f);                           
				break;
			case MEMENTO_COLORS.GRAY4CLOSE:
				result = new Color(50f / 255f, 50f / 255f, 50f / 255f);
				break;
			default: break;
		}
		return result;
	}

	/*  Enums */
    public enum STAGE_MENU_STATUS
    {
        NONE = 0,
        STAGE_MISS,
        PAUSE_MENU,
        SUCCESS_MENU,
        ALL_CLEAR_MENU,
        GAMEOVER_MENU,
        BONUS_RESULT_MENU,
    }
}
