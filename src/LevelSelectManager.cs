/*
 * Runs the level-select screen. Awake finds the shared managers and one circle per level by name,
 * and StartRoutine opens circles for unlocked levels and fades out a start curtain. A tap on a
 * child circle starts a zoom toward it, and Update moves and scales the layout a little each frame
 * until the target scale is passed. It then stores the zoomed transform in GameManager and loads
 * the next scene. On a later visit that stored transform is non-zero, so the layout starts zoomed
 * and animates back to its authored place.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;

public class LevelSelectManager : MonoBehaviour
{
	public GameObject pfLevelSelectCircle;

	private GameObject[] levelSelectCircle;

	private GameManager gManager;
	private PlayerManager pManager;
	private SoundManager sManager;
	private TextManager textManager;
	private Text mText;
	private RawImage startCurtain;

	/*** Effect Determine ***/
	private bool isEffecting = false;
	private bool isMenuBack = false;
	private Vector3 effectDestinationPos;
	private float effectDestinationScale;
	/// <summary>
	/// These are per-second rates: each total change is divided by LEVEL_SELECT_EFFECT_STEP, so an
	/// effect lasts about that many seconds. Scaling from 1 to 2 with a step of 0.5 gives deltaSize
	/// 2.
	/// </summary>
	private float deltaPosX;
	private float deltaPosZ;
	private float deltaSize;

	private bool level1EffectDirection = true;

	private void Awake()
	{
		gManager = GameObject.Find("GameManager").GetComponent<GameManager>();
		pManager = GameObject.Find("PlayerManager").GetComponent<PlayerManager>();
		sManager = GameObject.Find("SoundManager").GetComponent<SoundManager>();
		textManager = GameObject.Find("TextManager").GetComponent<TextManager>();
		mText = GameObject.Find("LevelSelectText").GetComponent<Text>();
		startCurtain = GameObject.Find("Canvas").transform.Find("StartCurtain").GetComponent<RawImage>();
		startCurtain.gameObject.SetActive(true);

		levelSelectCircle = new GameObject[MementoConstants.LEVEL_COUNT];
		for (int idx = 0; idx < MementoConstants.LEVEL_COUNT; idx++)
		{
			string circleName = "LevelCircle" + idx.ToString();
			// A missing child makes transform.Find return null, and this line then throws.
			levelSelectCircle[idx] = this.transform.Find(circleName).gameObject;
		}
	}

	private void Start()
	{
		StartCoroutine("StartRoutine");
	}

	private IEnumerator StartRoutine()
	{
		mText.text = textManager.GetString("TXT_LEVEL_SELECT_GUIDE");
		
		pManager.SetCurrentLevel (1);
		// Level 0 opens only while cookies stay below CONTINUE_COOKIE_PAY: with 9 cookies it
		// opens, with 10 it is locked.
		if (pManager.GetCookieCount() < MementoConstants.CONTINUE_COOKIE_PAY)
		{
			pManager.LevelOpen (0);
		}
		else
		{
			pManager.LevelLock(0);
		}

		UpdateOpenStatus();

		Vector3 posLevelSelectManager = gManager.GetLevelSelectManagerPosition();
		Vector3 scaleLevelSelectManager = gManager.GetLevelSelectManagerScale();
		// Both being zero is GameManager's reset value and means no zoom was stored.
		if (posLevelSelectManager != Vector3.zero || scaleLevelSelectManager != Vector3.zero)
		{
			BeginMenuBack();
		}
		
		startCurtain.CrossFadeAlpha(0f, MementoConstants.LEVELSELECT_STARTEFFECT_DELAY, true);

		yield return new WaitForSeconds(MementoConstants.LEVELSELECT_STARTEFFECT_DELAY);

		startCurtain.gameObject.SetActive(false);
	}

	private void Update()
	{
		if (pManager.GetFirstLevelSelectFlag())
		{
			Renderer circle = this.levelSelectCircle[1].transform.Find("BackCircle").GetComponent<Renderer>();
			Color curCircleColor = circle.material.GetColor("_Color");

			if (level1EffectDirection)
			{
				// Lerp by a deltaTime fraction only approaches its target, so fading out runs
				// three times faster than fading in. The switch thresholds below therefore sit
				// short of 0 and 1.
				curCircleColor.a = Mathf.Lerp(curCircleColor.a, 0f, Time.deltaTime * 3f);				
			}
			else
			{
				curCircleColor.a = Mathf.Lerp(curCircleColor.a, 1f, Time.deltaTime);
			}

			// Flips to fading out once alpha passes 0.65, and back to fading in once it drops
			// below 0.1.
			if (!level1EffectDirection && (1f-curCircleColor.a) < 0.35f)
			{
				level1EffectDirection = true;
			}
			else if (level1EffectDirection && curCircleColor.a < 0.1f)
			{
				level1EffectDirection = false;
			}

			circle.material.SetColor("_Color", curCircleColor);
		}

		// For Effect
		if (isEffecting)
		{
			Vector3 newPos = new Vector3(transform.position.x + (deltaPosX * Time.deltaTime), transform.position.y, transform.position.z + (deltaPosZ * Time.deltaTime));
			float newSize = transform.localScale.x + (deltaSize * Time.deltaTime);

			// Only scale decides completion: a zoom-in ends when size overshoots the target, a
			// zoom-out when it undershoots it. The layout then snaps exactly to the target
			// position and scale.
			if ((!isMenuBack && newSize > effectDestinationScale) || (isMenuBack && newSize < effectDestinationScale))
			{
				transform.position = effectDestinationPos;
				transform.localScale = new Vector3(effectDestinationScale, 1f, effectDestinationScale);

				isEffecting = false;
				if (!isMenuBack)
				{
					// Stored so a later visit to this scene starts zoomed and zooms back out; the
					// resting layout reached by a zoom-out is not stored.
					gManager.SetLevelSelectManagerPosition(transform.position);
					gManager.SetLevelSelectManagerScale(transform.localScale);
					GotoStageSelect();
				}

				isMenuBack = false;
			}
			else
			{
				transform.position = newPos;
				transform.localScale = new Vector3(newSize, 1f, newSize);
			}
		}
	}

	private void BeginMenuBack()
	{
		// The scene's authored layout becomes the zoom-out target before the stored zoomed layout
		// is applied.
		Vector3 backPos = this.transform.position;
		float backScale = this.transform.localScale.x;		

		this.transform.position = gManager.GetLevelSelectManagerPosition();
		this.transform.localScale = gManager.GetLevelSelectManagerScale();

		isMenuBack = true;
		StartReturnEffect(backPos, backScale);
	}

	private void UpdateOpenStatus()
	{
		for (int idx = 0; idx < MementoConstants.LEVEL_COUNT; idx++)
		{
			if (pManager.GetLevelStatus(idx))
			{
				levelSelectCircle[idx].SendMessage("Open");
			}
		}
	}

	public void OnChildCircleMouseDown (LevelSelectCircle _circle)
	{
		// Taps during a running zoom are ignored, so they change neither the level nor the colour.
		if (isEffecting)
		{
			return;
		}

		mText.text = string.Empty;

		pManager.SetThemeColor(_circle.mColor);
		pManager.SetCurrentLevel(_circle.getLevelIndex());
		StartEffect(_circle.transform.position, MementoConstants.LEVEL_SELECT_EFFECT_ZOOM_SIZE);
	}

	public void StartEffect(Vector3 destination, float scale)
	{
		if (isEffecting)
		{
			return;
		}

		sManager.PlayButtonSound1();

		// The first zoom ends the level-1 hint pulse: full alpha is restored and the cleared flag
		// is saved.
		if (pManager.GetFirstLevelSelectFlag())
		{
			Renderer circle = this.levelSelectCircle[1].transform.Find("BackCircle").GetComponent<Renderer>();
			Color curCircleColor = circle.material.GetColor("_Color");
			curCircleColor.a = 1f;
			circle.material.SetColor("_Color", curCircleColor);

			pManager.SetFirstLevelSelectFlag(false);
			pManager.SaveData();
		}

		// Worked example: from layout (0,0,0) at scale 1, with the circle at (3,0,1) and zoom 2,
		// the target is (-6,0,-2). There the doubled offset (6,0,2) puts the circle at the origin.
		effectDestinationPos = (transform.position - destination) * MementoConstants.LEVEL_SELECT_EFFECT_ZOOM_SIZE;

		effectDestinationScale = scale;

		deltaPosX = (effectDestinationPos.x - transform.position.x) / MementoConstants.LEVEL_SELECT_EFFECT_STEP;
		deltaPosZ = (effectDestinationPos.z - transform.position.z) / MementoConstants.LEVEL_SELECT_EFFECT_STEP;
		deltaSize = (effectDestinationScale - transform.localScale.x) / MementoConstants.LEVEL_SELECT_EFFECT_STEP;

		isEffecting = true;
	}

	public void StartReturnEffect(Vector3 destination, float scale)
	{
		if (isEffecting)
		{
			return;
		}

		// Unlike StartEffect, no sound plays and the hint flag is left untouched.
		effectDestinationPos = destination;
		effectDestinationScale = scale;

		deltaPosX = (effectDestinationPos.x - transform.position.x) / MementoConstants.LEVEL_SELECT_EFFECT_STEP;
		deltaPosZ = (effectDestinationPos.z - transform.position.z) / MementoConstants.LEVEL_SELECT_EFFECT_STEP;
		deltaSize = (effectDestinationScale - transform.localScale.x) / MementoConstants.LEVEL_SELECT_EFFECT_STEP;

		isEffecting = true;
	}

	public void GotoStageSelect()
	{
		if (pManager.GetCurrentLevel() == 0)
		{
			// Level 0 is sent to the bonus scene with an orange theme; every other level goes to
			// stage select.
			pManager.SetThemeColor(MementoConstants.MEMENTO_COLORS.ORANGE);
			Application.LoadLevel("BonusLevel");
		}
		else
		{
			Application.LoadLevel(MementoConstants.SCENENAME_STAGESELECT);
		}
	}
}
