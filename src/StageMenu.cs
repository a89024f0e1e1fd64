/*
 * Turns a three-position slider in the dropdown into menu choices. When the pointer is released,
 * OnPointerUp snaps the slider to the nearest position and acts on the status set through
 * SetMenuStatus: restarting, continuing, loading the next stage or leaving to a select scene
 * through SceneManager. Awake looks up the managers and the child labels by name. The label
 * setters and the cookie-handle toggles let the dropdown dress the slider for each menu.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;

public class StageMenu : MonoBehaviour, IPointerUpHandler {
// フィールド

	/** 親：ドロップダウンパネル */
	public DropdownPanel dropdown;

	/** PlayerManager */
	PlayerManager playerManager;

	/** SceneManager */
	SceneManager sceneManager;

	/** SoundManager */
	SoundManager soundManager;

	/** 本体スライダ */
	Slider mSlider;

	/** ハンドル：チョコ表示 */
	GameObject imageCookie;

	/** 左ラベルテキスト */
	Text mLeftText;

	/** 中央ラベルテキスト */
	Text mCenterText;

	/** 右ラベルテキスト */
	Text mRightText;

	/** メニューのステータス */
	MementoConstants.STAGE_MENU_STATUS mStatus;



//==========================================================
// プロパティ
//==========================================================



//==========================================================
// Unityビルトイン関数
//==========================================================
	void Awake() {
		// コンポーネント設定
		mSlider = GetComponent<Slider>();
		imageCookie = transform.Find("CookieImage").gameObject;

		// マネージャー群取得
		GameObject mObj = GameObject.Find("PlayerManager");
		playerManager = mObj.GetComponent<PlayerManager>();

		mObj = GameObject.Find("SceneManager");
		sceneManager = mObj.GetComponent<SceneManager>();

		mObj = GameObject.Find("SoundManager");
		soundManager = mObj.GetComponent<SoundManager>();

		// テキストオブジェクト取得
		mObj = transform.Find("LeftText").gameObject;
		mLeftText = mObj.GetComponent<Text>();

		mObj = transform.Find("CenterText").gameObject;
		mCenterText = mObj.GetComponent<Text>();

		mObj = transform.Find("RightText").gameObject;
		mRightText = mObj.GetComponent<Text>();

		// Until SetMenuStatus is called, a release only snaps the slider.
		mStatus = MementoConstants.STAGE_MENU_STATUS.NONE;
	}

	/**
	 * 起動時初期化2
	 */
	void Start () {
	
	}

	
	/**
	 * 毎フレーム更新
	 */
	void Update () {
	
	}



//==========================================================
// 公開メソッド
//==========================================================
	/**
	 * cookieを含むハンドルの表示ON
	 */
	public void ShowCookieImage () {
		imageCookie.SetActive(true);
	}

	/**
	 * cookieを含むハンドルの表示OFF
	 */
	public void HideCookieImage () {
		imageCookie.SetActive(false);
	}

	/**
	 * スライダーの値を初期値に戻す
	 */
	public void ResetValue () {
		// Position 1 is the neutral middle, where most menus do nothing.
		mSlider.value = 1;
	}

	/**
	 * 左ラベルテキストをセット
	 */
	public void SetLeftText(string _text) {
		mLeftText.text = _text;
	}
	
	/**
	 * 中央ラベルテキストをセット
	 */
	public void SetCenterText(string _text) {
		mCenterText.text = _text;
	}
	
	/**
	 * 右ラベルテキストをセット
	 */
	public void SetRightText(string _text) {
		mRightText.text = _text;
	}

	/**
	 *	メニューのステータス設定
	 */
	public void SetMenuStatus(MementoConstants.STAGE_MENU_STATUS _status) {
		mStatus = _status;
	}

	/**
	 * スライダー値が変更された通知を受け取る
	 */
	public void OnPointerUp(PointerEventData eventData) {
		float _value = mSlider.value;
		// RoundToInt snaps to the nearest whole position: a release at 1.6 becomes 2, and 0.5
		// becomes 0 because halves round to the even number.
		int _floor = Mathf.RoundToInt(_value);

		// _floor is 0 or 1 or 2
		mSlider.value = _floor;

		// ミスメニュー
		if(mStatus == MementoConstants.STAGE_MENU_STATUS.STAGE_MISS) {
			// [0]同じステージから再スタート
			if(_floor == 0) {
				soundManager.PlayButtonSound2();
				// Retries the stage with its current layout, then closes the menu.
				sceneManager.RestartSameStage();
				dropdown.EndDropdown();
			}
			// [2]もどる：ステージセレクトに戻る
			else if(_floor == 2) {
				soundManager.PlayButtonSound2();
				sceneManager.Exit2StageSelect();
			}
		} 
		// ポーズメニュー
		else if(mStatus == MementoConstants.STAGE_MENU_STATUS.PAUSE_MENU) {
			// ボーナスステージの時
			if(playerManager.IsBonusLevel()) {
				// On a bonus level, position 0 only closes the menu.
				if(_floor == 0) {
					// [0]もどる
					soundManager.PlayButtonSound2();
					dropdown.EndDropdown();
				}
			} else {
				// [0]ステージをやり直す
				if(_floor == 0) {
					// Retrying from pause raises the penalty step first, so RestartCore hands it
					// to the new Exit; RefreshStage also relocates if the stage is random.
					soundManager.PlayButtonSound2();
					// ペナルティカウントを進行
					sceneManager.IncPenaltyStep();
					sceneManager.RefreshStage();
				}
			}

			// ステージまたはハイスコアステージ
			if(_floor == 1 && !playerManager.IsBonusLevel()) {
				// [1]もどる
				soundManager.PlayButtonSound2();
				// Position 1 closes the menu only outside bonus levels; position 2 leaves in both
				// cases.
				dropdown.EndDropdown();
			}
			// ステージ・ハイスコア共通メニュー
			else if(_floor == 2) {
				// [2]終了：ステージセレクトに戻る
				soundManager.PlayButtonSound2();
				sceneManager.Exit2StageSelect();
			}
		}
		// 全クリアメニュー
		else if(mStatus == MementoConstants.STAGE_MENU_STATUS.ALL_CLEAR_MENU) {
			// [0]次のステージに移行
			if(_floor == 0) {
				// 移行処理の重複を防ぐためメニュースライダは操作禁止
				soundManager.PlayButtonSound2();
				// Only the menu part of the dropdown is closed; LoadNextStage runs on SceneManager
				// and waits for the dropdown to stop before loading.
				dropdown.EndDropdownOnlyMenu();
				sceneManager.StartCoroutine("LoadNextStage");
			}
			// [2]もどる：ステージセレクトに戻る
			else if(_floor == 2) {
				soundManager.PlayButtonSound2();
				sceneManager.Exit2StageSelect();
			}
		}
		// ゲームオーバー
		else if(mStatus == MementoConstants.STAGE_MENU_STATUS.GAMEOVER_MENU) {
			// [0]ミンピィを回復させて同じステージから再スタート
			if(_floor == 0) {
				// The continue either pays cookies and refills lives or, if cookies are short,
				// goes to level select.
				soundManager.PlayButtonSound2();
				// 満タン指示出す
				sceneManager.RestartSameStageFullPiggy();
			}
			// [2]やっぱりもどる：ステージセレクトに戻る
			else if(_floor == 2) {
				soundManager.PlayButtonSound2();
				sceneManager.Exit2StageSelect();
			}
		}
		// ハイスコアビーク時リザルトメニュー
		else if(mStatus == MementoConstants.STAGE_MENU_STATUS.BONUS_RESULT_MENU) {
			// [0]―もう一度再チャレンジ
			if(_floor == 0) {
				soundManager.PlayButtonSound2();

				// チョコがない、健康をやったその後リスタート
				if(playerManager.GetPiggyRemains() > 0) {
					// A bonus retry needs lives left; otherwise level select is loaded.
					sceneManager.RefreshStage();
				} else {
					Application.LoadLevel(MementoConstants.SCENENAME_LEVELSELECT);
				}
			}
			// [2]もどる：ステージセレクトに戻る
			else if(_floor == 2) {
				soundManager.PlayButtonSound2();
				sceneManager.Exit2StageSelect();
			}
		}
	}


//==========================================================
// 内部メソッド
//==========================================================

}
