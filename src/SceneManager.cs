/*
 * Runs one stage. Awake finds the managers, the Piggy and the Exit, and stores inactive clones of
 * both; Start records bars and enemies, shows the lives mark and starts StartRoutine, which waits
 * for a click, plays any tutorial and then sets everything moving. Play time only advances while
 * fTimeStop is false. Exit arrivals go through ProcessClearConditions to a success or to
 * MissProcess, and the dropdown menus call back into the restart methods. Those methods swap in
 * the stored clones and take fresh ones, so each retry starts from the same pieces.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class SceneManager : MonoBehaviour {
// フィールド

	/** クリア条件に使われる触れたバーのリスト */
	List<GameObject> listBars;

	/** 画面にいる敵のリスト */
	List<GameObject> listEnemies;

	/**
	 * クリア条件１：ONの時、触れたバーがミンピィと同色だったらクリア
	 */
	public bool sameColor;

	/**
	 * クリア条件２：クリアに必要な触れたバーの数
	 * -1：特に関係ないとき
	 */
	[Header("Clear Conditions")]
	public int hitBarCountNeed = -1;

	/** クリアに必要な回数 */
	int clearCount;

	/** クリアに必要な回数 */
	public int clearCountNeed = 1;

	/**
	 * ランダム再配置を行うかどうか
	 */
	[Header("Map Generation")]
	public bool randomGenerate;

	/**
	 * 後勝ち基準時間：３段階
	 */
	[Header("Success Cookie Conditions")]
	public int cookieCondition1 = 10;
	/// <summary>
	/// Second and third time tiers in seconds; CheckCookieGain adds one cookie for each tier at or
	/// above the play time.
	/// </summary>
	public int cookieCondition2 = 20;
	public int cookieCondition3 = 30;

	/**
	 * 出口移動余裕距離
	 */
	public float exitZoneDistance = 5f;

	/**
	 * スタート地点余裕距離
	 */
	public float startZoneDistance = 3f;

	/**
	 * PlayerManager
	 */
	PlayerManager playerManager;

	/**
	 * TextManager
	 */
	TextManager textManager;

	/**
	 * UIManager
	 */
	UIManager mUIManager;

	/**
	 * DropdownPanel
	 */
	DropdownPanel mDropDown;

	/**
	 * Piggy
	 */
	GameObject mPiggy;
	/// <summary>
	/// Inactive clone of the Piggy; RestartCore activates it as the new Piggy and clones it again.
	/// </summary>
	GameObject backupPiggy;

	/**
	 * Exit
	 */
	GameObject mExit;
	/// <summary>
	/// Inactive clone of the Exit, swapped in the same way except on bonus stages.
	/// </summary>
	GameObject backupExit;

	/**
	 * 開始位置(ミンピィと同位置)
	 */
	Vector3 startPoint;

	/**
	 * 出口に設定するペナルティステップ(基本的に引き継ぎ)
	 */
	int penaltyStep;

	/**
	 * サウンド用
	 */
	SoundManager soundManager;

	/// <summary>
	/// Set once a miss is being handled, so further MissProcess calls return at once until
	/// RestartCore clears it.
	/// </summary>
	bool missProcessing;

	/**
	 * 現ステージプレイ経過時間
	 */
	float playTime;

	/**
	 * 時間停止中
	 */
	bool fTimeStop;

	/**
	 * 残基表示マーク
	 */
	PlayerCounter remainCounter;

	/**
	 * 残基マークのエフェクト用：元スケール
	 */
	Vector3 originalScaleRemainCounter;



//==========================================================
// プロパティ
//==========================================================



//==========================================================
// Unityビルトイン関数
//==========================================================
	/**
	 * 起動時初期化1
	 */
	void Awake () {
		// Each lookup needs an object of that exact name in the scene; GameObject.Find returns
		// null otherwise and the GetComponent call then throws.
		playerManager = GameObject.Find("PlayerManager").GetComponent<PlayerManager>();
		textManager = GameObject.Find("TextManager").GetComponent<TextManager>();
		mUIManager = GameObject.Find("UICanvas").GetComponent<UIManager>();
		mDropDown = GameObject.Find("DropdownPanel").GetComponent<DropdownPanel>();
		soundManager = GameObject.Find("SoundManager").GetComponent<SoundManager>();

		// ミンピィ
		mPiggy = GameObject.Find("Piggy");
		// 色を設定する
		mPiggy.SendMessage("SetMementoColor", playerManager.GetThemeColor());

		// The start position is kept for ShowRemainCounter, and the backup clone is made while the
		// Piggy is still active; PiggyBackup deactivates the clone itself.
		startPoint = mPiggy.transform.position;

		// バックアップを取る
		PiggyBackup();

		// ミンピィ非表示
		mPiggy.SetActive(false);

		// 出口
		mExit = GameObject.Find("Exit");

		// バックアップを取る
		ExitBackup();

		// The mark's original scale is stored so StartRoutine can restore it after its shrink
		// effect.
		remainCounter = GameObject.Find("PlayerCounter").GetComponent<PlayerCounter>();
		originalScaleRemainCounter = remainCounter.transform.localScale;

		// タイムスケールに
		Time.timeScale = 1f;
	}



	/**
	 * 起動時初期化2
	 */
	void Start () {
		// playTime starts paused, which also keeps Update's out-of-bounds check off until
		// StartRoutine calls ResumePlayTime.
		missProcessing = false;
		// プレイ時間
		playTime = 0f;
		PausePlayTime();

		clearCount = 0;

		// The enemy and bar lists must exist before StartRoutine runs, since RelocateBars and
		// GoAllMinpies read them.
		RecordAllEnemies();

		// バーを記録しておく
		RecordAllBars();

		// UIテーマカラー
		mUIManager.UpdateThemeColor2UI(playerManager.GetThemeColor());
		mDropDown.UpdateThemeColor2UI(playerManager.GetThemeColor());

		// 残基インジケータ表示
		ShowRemainCounter();

		StartCoroutine("StartRoutine");
	}
	

	/**
	 * 毎フレーム更新
	 */
	void Update () {
		// プレイ時間
		if(!isPaused()) {
			// Time.deltaTime is scaled time, so play time also stands still while Time.timeScale
			// is 0.
			playTime += Time.deltaTime;
		}

		// ミンピィが画面外に行ったときの処理
		// ミンピィが出口から一定以上離れていたらやめる
		if( CheckPlayerPositionOut() && !fTimeStop) {
			// gameover
			MissProcess(textManager.GetString("TXT_SMENU_OUT"));
		}
	}



//==========================================================
// 公開メソッド
//==========================================================
	IEnumerator StartRoutine() {
		// カーテン
		mUIManager.SetStartCurtain();

		// GetMouseButtonDown is true only in the frame the button goes down, so this loop waits
		// for a fresh click.
		while(!Input.GetMouseButtonDown(0)) {
			yield return null;
		}

		// 残基カウンタを消すエフェクト
		Vector3 _scale = remainCounter.transform.localScale;
		// Lerp toward 0 removes a fixed fraction (speed times deltaTime) of the scale each frame,
		// so the scale only approaches 0 and the loop ends below MIN_SIZE_REMAIN_COUNTER. Example:
		// a fraction of 0.1 takes 1.0 to 0.9, then to 0.81. Copying x into y keeps the shrink
		// even.
		while(_scale.x > MementoConstants.MIN_SIZE_REMAIN_COUNTER) {
			_scale.x = Mathf.Lerp(_scale.x, 0f, MementoConstants.REMAIN_COUNTER_EFFECT_SPEED * Time.deltaTime);
			_scale.y = _scale.x;
			remainCounter.transform.localScale = _scale;
			yield return null;
		}
		// The mark is hidden before its scale is restored, so the next ShowRemainCounter shows it
		// at full size.
		remainCounter.SetVisible(false);
		remainCounter.transform.localScale = originalScaleRemainCounter;

		// ステージ開始時にミンピィを表示
		mPiggy.SetActive(true);

		// ランダム生成が有効なら
		if(randomGenerate) {
			// Bars are relocated before anything moves, so they are placed around the Piggy's
			// start position.
			RelocateBars();
		}

		// カーテンを上にあげる
		mUIManager.ResetStartCurtain();

		// チュートリアルチェック
		yield return StartCoroutine("TutorialRoutine");

		// スタートのビープ音
		soundManager.PlayMementoSound(MementoConstants.SOUND_STAGE_START);

		// ミンピィ移動開始
		GoAllMinpies();

		// プレイ時間
		ResumePlayTime();
	}



	/**
	 *	チュートリアルチェック
	 */
	IEnumerator TutorialRoutine() {
		// TutorialManager sets up the tutorial UI and reports whether this stage has one.
		bool tut_flag = TutorialManager();
		yield return null;

		if(tut_flag) {
			while(!Input.GetMouseButtonDown(0)) {
				yield return null;
			}
			// The extra frame after each click keeps that same mouse-down from also ending the
			// next wait loop in the same frame.
			yield return null;

			// Level 1 stage 2 pages through two more pictures, one click each, by sending messages
			// to the TutorialImages object.
			if(playerManager.GetCurrentLevel() == 1 && playerManager.GetCurrentStageNo() == 2) {
				GameObject _image = GameObject.Find("UICanvas").transform.Find("TutorialImages").gameObject;
				_image.SendMessage("SetTexture2");
				while(!Input.GetMouseButtonDown(0)) {
					yield return null;
				}
				yield return null;
				_image.SendMessage("SetTexture3");
				while(!Input.GetMouseButtonDown(0)) {
					yield return null;
				}
				yield return null;
			}

			// 終了必要な操作
			mUIManager.ResetTutorial();
		}
	}



	/**
	 * 全バー選択解除
	 */
	public void UnselectAllBars() {
		// WarpZone objects are in listBars but receive no Unselect.
		foreach(GameObject item in listBars) {
			if(item.tag != "WarpZone") {
				item.SendMessage("Unselect");
			}
		}
	}



	/**
	 * ２Ｐ出現エフェクト処理
	 */
	public IEnumerator WarpProcedure(GameObject obj) {
		// 一旦消す
		obj.SetActive(false);
		// The object stays hidden for DELTA_EFFECT_DELAY seconds of scaled time before WarpOut is
		// sent.
		yield return new WaitForSeconds(MementoConstants.DELTA_EFFECT_DELAY);
		// 再表示しエフェクト処理へ
		obj.SetActive(true);
		obj.SendMessage("WarpOut");
	}



	/**
	 * 同じステージのまま、再配置する
	 * DropdownPanelやDropdownContentから呼ばれる
	 */
	public void RestartNextStage() {
		// ドロップダウン
		mDropDown.EndDropdown();

		// 現状態で再スタート
		RestartCore(randomGenerate);
	}



	/**
	 * 同じステージのまま、そのままスタートし直す
	 * DropdownPanelやDropdownContentから呼ばれる
	 */
	public void RestartSameStage() {
		// Closes the miss menu, then restarts with the current layout and no relocation.
		mUIManager.ResetMissMenu();

		// 現状態で再スタート
		RestartCore(false);
	}



	/**
	 * 同じステージのまま、ミンピィ個数満タンにしてスタートし直す
	 * DropdownPanelやDropdownContentから呼ばれる
	 */
	public void RestartSameStageFullPiggy() {
		// The continue costs CONTINUE_COOKIE_PAY cookies; a negative remainder sends the player to
		// level select. Example: with a cost of 3, holding 2 gives -1.
		int choco_rest = playerManager.GetCookieCount() - MementoConstants.CONTINUE_COOKIE_PAY;

		mUIManager.ResetGameoverMenu();

		// 現状態で再スタート
		if(choco_rest < 0) {
			// 続けてハイスコアモードに戻る
			Application.LoadLevel(MementoConstants.SCENENAME_LEVELSELECT);
		} else {
			// WaitForSeconds in the coroutine runs on scaled time, so the scale must be nonzero
			// for it to finish.
			Time.timeScale = 1f;
			StartCoroutine("ProcessFullPiggyRestart");
		}
	}



	/// <summary>
	/// Animates the continue: the dropdown shows the deltas, then cookies and lives change step by
	/// step before the data is saved and the stage restarts with its current layout.
	/// </summary>
	public IEnumerator ProcessFullPiggyRestart() {
		soundManager.PlayButtonSound1();

		mDropDown.SetCookieIndicatorDelta(-MementoConstants.CONTINUE_COOKIE_PAY);
		mDropDown.SetRemainsIndicatorDelta(MementoConstants.MAX_PIGGY_COUNT);

		// Runs max(cost, MAX_PIGGY_COUNT) steps; every step adds one life, only the first
		// CONTINUE_COOKIE_PAY steps take a cookie, and each step waits 0.05 s.
		int limit = Mathf.Max(MementoConstants.CONTINUE_COOKIE_PAY, MementoConstants.MAX_PIGGY_COUNT);
		for(int i = 0; i < limit; i++) {
			// チョコ足りなかったらそのまま
			if(i < MementoConstants.CONTINUE_COOKIE_PAY) {
				playerManager.DecreaseCookie(1);
			}

			playerManager.IncreasePiggy(1);
			yield return new WaitForSeconds(0.05f);
		}

		playerManager.SaveData();

		yield return new WaitForSeconds(0.5f);

		mDropDown.ResetDeltaIndicators();
		mDropDown.EndDropdown();

		mUIManager.FadeoutCurtain();

		RestartCore(false);
	}



	/**
	 * 新しくステージを読み込む
	 * DropdownPanelから呼ばれる
	 */
	public void RefreshStage() {
		// ドロップダウン
		mDropDown.EndDropdown();

		// 現状態で再スタート
		RestartCore(randomGenerate);
	}



	/**
	 * 次のステージを読み込む
	 * DropdownPanelから呼ばれる
	 */
	public IEnumerator LoadNextStage() {
		// Builds the next scene name from prefix, level, separator and stage plus one; level 2
		// stage 3 gives prefix, 2, separator, 4. Past the last stage, level select is loaded
		// instead, but the increased stage number is still stored.
		int _level = playerManager.GetCurrentLevel();
		int _stage = playerManager.GetCurrentStageNo();

		// ステージを進める
		_stage++;

		// ステージ名
		string scene_name = MementoConstants.SCENENAME_PREFIX + _level.ToString() + MementoConstants.SCENENAME_MID_SYMBOL + _stage.ToString();

		if(_stage >= MementoConstants.STAGE_COUNT) {
			scene_name = MementoConstants.SCENENAME_LEVELSELECT;
		}

		// Loading waits until the dropdown has stopped moving.
		while(mDropDown.IsMoving()) {
			yield return null;
		}

		// 情報更新
		playerManager.SetCurrentStageNo(_stage);

		Application.LoadLevel(scene_name);
	}



	/**
	 * ステージセレクトに戻る
	 */
	public void Exit2StageSelect() {
		// Bonus levels return to level select, all others to stage select.
		if(playerManager.IsBonusLevel()) {
			Application.LoadLevel(MementoConstants.SCENENAME_LEVELSELECT);
		} else {
			Application.LoadLevel(MementoConstants.SCENENAME_STAGESELECT);
		}
	}



	/**
	 * ゲーム再スタート処理
	 * @param reloc ランダムで配置し直すかどうか
	 */
	void RestartCore(bool reloc) {
		// 跡物をすべてデリート
		DeleteAllGarbages ();

		// ミンピィ削除
		Destroy(mPiggy);

		// Destroy takes effect at the end of the frame; the reference is cleared now and replaced
		// by the backup below.
		mPiggy = null;

		// バーを一度すべてAllyにする
		UncheckAllBars();

		// プレイタイム0
		playTime = 0f;

		// ミンピィ移動開始
		backupPiggy.SetActive(true);
		// The backup becomes the live Piggy, and PiggyBackup then clones it so the next restart
		// still has an untouched copy.
		mPiggy = backupPiggy;

		PiggyBackup();

		// On bonus stages the existing Exit is kept.
		if(!IsBonusStage()) {
			// 出口を削除
			Destroy(mExit);

			// 出口を取得
			backupExit.SetActive(true);
			mExit = backupExit;

			ExitBackup();
		}

		// コライダを再度復活させる
		FixColliderAllBar();

		// ランダムで配置しなおし
		if(reloc) {
			// Relocation comes after the new Piggy and Exit are in place, since it measures
			// distances from both.
			RelocateBars();
		}

		// Clearing the flag lets MissProcess run again in the new attempt.
		missProcessing = false;

		// 時間復帰
		ResumePlayTime();

		// ペナルティステップ処理が必要ならする
		if(penaltyStep > 0) {
			// A pending penalty from IncPenaltyStep is handed to the fresh Exit, which then
			// refreshes its data; MissProcess resets the penalty to 0.
			Exit rExit = mExit.GetComponent<Exit>();
			rExit.SetPenaltyStep(penaltyStep);
			rExit.UpdateExitData();
		}
	}



	/**
	 * クリア条件チェック
	 * 外から出口到達通知を受け取ったときに呼ばれる
	 */
	public void ProcessClearConditions() {
		// Decides between clear and miss. Example: with hitBarCountNeed 3, three checked bars
		// clear, four report too many and two too few. With -1 only the colour rule applies, and
		// only if sameColor is on.
		bool result = false;
		int count = CountCheckedBars();

		// クリア条件１が必要な場合
		if(sameColor && !CompareColor()) {
			result = false;
		}
		// クリア条件２が必要かどうか
		else if(hitBarCountNeed == -1) {
			// クリア条件２が必要ないので１だけでクリア
			result = true;
		}
		// バーをhitBarCountNeed回数だけタッチしたらクリア条件を満たした
		else if(hitBarCountNeed == count) {
			result = true;
		}


		// 成功成否によって状態チェックを処理
		if(result) {
			// クリアのビープ音
			soundManager.PlayMementoSound(MementoConstants.SOUND_STAGE_SUCCESS);

			// クリアカウントが必要回数以上だったら終了(スムーズな移行)
			clearCount++;

			// 成功回数＆試行回数カウンタ
			playerManager.IncSuccessCounter();
			// A success also counts as a try. Until clearCount reaches clearCountNeed, each
			// success restarts the stage via SuccessProcess; reaching it ends the stage.
			playerManager.IncTryCounter();
			mDropDown.UpdateEtcCounter();

			// データ保存
			playerManager.SaveData();

			// クリアカウントが必要回数以上だったら終了(スムーズな移行)
			if(clearCount >= clearCountNeed) {
				// per: 全クリア
				// DropdownPanelにクリアしたよメッセージを流す
				AllSuccessProcess();
			} else {
				// DropdownPanelにクリアしたよメッセージを流す
				SuccessProcess();
			}
		} else {
			// miss条件：色違い
			if(sameColor && !CompareColor()) {
				// The colour test is repeated here to pick the message; with hitBarCountNeed -1 a
				// miss can only come from this branch.
				MissProcess(textManager.GetString("TXT_SMENU_COLOR"));
			} 
			// miss条件：バーの触りすぎ
			else if(count > hitBarCountNeed) {
				// A count above the requirement means too many bars; anything else here means too
				// few.
				MissProcess(textManager.GetString("TXT_SMENU_OVER"));
			}
			// miss条件：バー触り不足
			else {
				MissProcess(textManager.GetString("TXT_SMENU_LESS"));
			}
		}
	}



	/**
	 * 外からミンピィ座標が外れた、クリア条件に触れたとき呼ばれる
	 */
	public void MissProcess(string reason) {
		// ミス処理が始まっていたら無視
		if(missProcessing) {
			return;
		}
		// The flag is set first, so a second call made during this work returns at once.
		missProcessing = true;

		// ビープ音
		soundManager.PlayMementoSound(MementoConstants.SOUND_STAGE_FAIL);

		// ペナルティステップの初期化
		// ステージ０だったらメニューは出さない
		penaltyStep = 0;

		// 時間停止
		PausePlayTime();

		// ミンピィ停止
		mPiggy.SendMessage ("Stop");

		// 試行回数カウンタ
		playerManager.IncTryCounter();
		mDropDown.UpdateEtcCounter();

		// 残基個数を減らす
		if(playerManager.GetCurrentStageNo() != 0) {
			// Stage 0 does not cost a life.
			playerManager.DecreasePiggyRemains();
		}

		// 試行カウンタのためセーブ
		playerManager.SaveData();

		// 残基が０の時の場合はゲームオーバーへ
		if(playerManager.GetPiggyRemains() <= 0) {
			// With no lives left the gameover menu replaces the reason text.
			mDropDown.StartDropdown("gameover");
		} 
		// 残基が０じゃなかった場合
		else {
			// DropdownPanelにしくじったメッセージを流す
			mDropDown.StartDropdown(reason);
		}
	}



	/**
	 * 外からクリア条件を満たした時その後の処理
	 */
	public void SuccessProcess() {
		// 時間停止
		PausePlayTime();

		// ミンピィ停止
		mPiggy.SendMessage ("Stop");

		// Restarts, with relocation if randomGenerate is on, for the next clear of the same stage.
		RestartNextStage();
	}



	/**
	 * 外から全クリ条件を満たした場合
	 */
	public void AllSuccessProcess() {
		// 時間停止
		PausePlayTime();

		// ミンピィ停止
		mPiggy.SendMessage ("Stop");

		// 成功条件達成
		int choco = CheckCookieGain();

		// 超過分のミンピィをチョコに変換
		choco = playerManager.ProcessChocoGain(choco);

		// チョコゲット
		playerManager.AddCookie(choco);

		// 次のステージを解放
		playerManager.OpenNextStage();

		// By this point cookies earned from play time, adjusted by ProcessChocoGain, have been
		// added and the next stage opened. Saving comes before the all-clear menu appears.
		playerManager.SaveData();

		mDropDown.StartDropdown("all_clear");
	}



	/**
	 * ゲーム終了する
	 */
	public void QuitGame() {
		Application.Quit ();
	}



	/**
	 * ステージクリアで次に温存するペナルティステップを増やす
	 */
	public void IncPenaltyStep() {
		// Counted here and applied to the Exit in RestartCore.
		penaltyStep++;
	}



//==========================================================
// 以下内部メソッド
//==========================================================
	/**
	 * ミンピィと出口の色戦
	 */
	private bool CompareColor() {
		// Without a Piggy or an Exit the colours count as different.
		if(mPiggy == null || mExit == null) {
			return false;
		}

		Piggy rPiggy = mPiggy.GetComponent<Piggy>();
		Exit rExit = mExit.GetComponent<Exit>();

		return (rPiggy.piggyColor == rExit.mColor);
	}



	/**
	 * ミンピィのバックアップを取っておく
	 */
	void PiggyBackup() {
		// Instantiate appends "(Clone)" to the name, so the original name is restored on the
		// hidden copy.
		backupPiggy = Instantiate(mPiggy);
		backupPiggy.name = mPiggy.name;
		backupPiggy.SetActive(false);
	}

	void ExitBackup() {
		backupExit = Instantiate(mExit);
		backupExit.name = mExit.name;
		backupExit.SetActive(false);
	}



	/**
	 * バーを移動させて別ステージに再配置
	 */
	void RelocateBars() {
		// いったん画面外にとばす
		foreach (GameObject item in listBars) {
			// All bars first move far off to x and z of 1000, so their old spots do not block
			// candidates in the spacing check; bars already placed sit at their new spots.
			item.transform.position = new Vector3(1000f, item.transform.position.y, 1000f);
		}


		// 初期場所とキャラとバー以外の場所に置く
		float _x, _y, _z;
		Vector3 _vec;
		bool fLocation;
		foreach (GameObject item in listBars) {
			int forceLoopCounter = 0;
			do {
				fLocation = true;
				// Candidate x and z come from the configured ranges scaled by 1.5, while y keeps
				// the bar's own height.
				_x = Random.Range(-MementoConstants.RANDOM_RANGE_X, MementoConstants.RANDOM_RANGE_X + 1) * 1.5f;
				_y = item.transform.position.y;
				_z = Random.Range(-MementoConstants.RANDOM_RANGE_Y, MementoConstants.RANDOM_RANGE_Y + 1) * 1.5f;
				_vec = new Vector3(_x, _y, _z);

				// ミンピィ初期場所判定
				if(Vector3.Distance(mPiggy.transform.position, _vec) < startZoneDistance
					|| Vector3.Distance(mExit.transform.position, _vec) < exitZoneDistance) {
					fLocation = false;
				}
				else {
					// バー同士の判定
					foreach (GameObject settedBar in listBars) {
						if(item == settedBar) {
							continue;
						}
						// A candidate must be at least BAR_TERRITORY from every other bar and
						// every enemy, and outside the start and exit zones.
						if(Vector3.Distance(settedBar.transform.position, _vec) < MementoConstants.BAR_TERRITORY) {
							fLocation = false;
						}
					}
					// 敵判定
					foreach (GameObject enemy in listEnemies) {
						if(Vector3.Distance(enemy.transform.position, _vec) < MementoConstants.BAR_TERRITORY) {
							fLocation = false;
						}
					}
				}

				forceLoopCounter++;
				// After RELOCATE_FORCE_END_COUNTER failed tries the loop stops, and the last
				// candidate is used even if it breaks the spacing rules.
				if(forceLoopCounter > MementoConstants.RELOCATE_FORCE_END_COUNTER) {
					break;
				}
			} while(!fLocation);

			// バーを配置
			item.transform.position = _vec;
		}
	}



	/**
	 * ステージ内にあるバーの一覧を更新
	 */
	void RecordAllBars() {
		// The list is rebuilt from six tags in a fixed order; objects with none of these tags are
		// not treated as bars.
		listBars = new List<GameObject>();

		// バー記録
		GameObject[] objects = GameObject.FindGameObjectsWithTag("BoundBar");
		foreach(GameObject obj in objects) {
			listBars.Add(obj);
		}

		// タグArrowBarをリストに記録
		objects = GameObject.FindGameObjectsWithTag("ArrowBar");
		foreach(GameObject obj in objects) {
			listBars.Add(obj);
		}

		// タグColorChangerをリストに記録
		objects = GameObject.FindGameObjectsWithTag("ColorChanger");
		foreach(GameObject obj in objects) {
			listBars.Add(obj);
		}

		// タグMagnifyをリストに記録
		objects = GameObject.FindGameObjectsWithTag("Magnify");
		foreach(GameObject obj in objects) {
			listBars.Add(obj);
		}

		// タグWarpZoneをリストに記録
		objects = GameObject.FindGameObjectsWithTag("WarpZone");
		foreach(GameObject obj in objects) {
			listBars.Add(obj);
		}

		// タグHoldBarをリストに記録
		objects = GameObject.FindGameObjectsWithTag("HoldBar");
		foreach(GameObject obj in objects) {
			listBars.Add(obj);
		}
	}



	/**
	 * ステージ内にいる敵の一覧更新
	 */
	void RecordAllEnemies () {
		listEnemies = new List<GameObject>();

		// 敵記録
		GameObject[] objects = GameObject.FindGameObjectsWithTag("MovingEnemy");
		foreach(GameObject obj in objects) {
			listEnemies.Add(obj);
		}
	}



	/**
	 * ステージ内にあるすべてのゴミを削除
	 */
	void DeleteAllGarbages() {
		GameObject[] garbages = GameObject.FindGameObjectsWithTag("Garbage");

		foreach(GameObject obj in garbages) {
			Destroy(obj);
		}
	}



	/**
	 * ミンピィを止める
	 */
	public void StopPiggy() {
		mPiggy.SendMessage("Stop");
	}


	/**
	 * 現在プレイ時間から現ミスのチョコ獲得枚数を判定
	 */
	public int CheckCookieGain() {
		int result = 0;

		// Each tier whose seconds are at least playTime adds one. Example with 10, 20 and 30: 15 s
		// gives 2, 5 s gives 3, and 31 s gives 0.
		if(cookieCondition1 >= playTime) {
			result++;
		}
		if(cookieCondition2 >= playTime) {
			result++;
		}
		if(cookieCondition3 >= playTime) {
			result++;
		}

		return result;
	}


	/**
	 * クリアに触れる必要のあるバーの総数を返す
	 */
	public int CountAllBars() {
		return listBars.Count;
	}



	/**
	 * プレイヤが触れたバーの数を返す
	 */
	public int CountCheckedBars() {
		Transform checker;
		int count = 0;
		foreach(GameObject item in listBars) {
			// A bar counts when its child named Checker is active; a bar without such a child
			// never counts.
			checker = item.transform.Find("Checker");
			if(checker != null) {
				count += checker.gameObject.activeSelf ? 1 : 0;
			}
		}
		return count;
	}



	/**
	 * クリアに触れる必要のある各バーが所有しているCheckerを消す
	 */
	void UncheckAllBars() {
		foreach(GameObject item in listBars) {
			item.SendMessage("SetChecker", false);
		}
	}



	/**
	 * 各バーが所有しているColliderを再度active状態にする
	 */
	void FixColliderAllBar() {
		foreach(GameObject item in listBars) {
			item.SendMessage("SetColliderActive", true);
		}
	}



	/**
	 * 各敵がGoする
	 */
	void GoAllMinpies() {
		if(listEnemies.Count <= 0) {
			return;
		}

		// 敵記録
		foreach(GameObject enemy in listEnemies) {
			enemy.SendMessage("Go");
		}
	}



	/**
	 * 各敵の動きを止める
	 */
	void StopAllMinpies() {
		if(listEnemies.Count <= 0) {
			return;
		}

		// 敵記録
		foreach(GameObject enemy in listEnemies) {
			enemy.SendMessage("Stop");
		}
	}



	/**
	 * 残基表示を行う
	 */
	void ShowRemainCounter() {
		remainCounter.SetVisible(true);
		remainCounter.gameObject.transform.position = startPoint;
		remainCounter.SetColor(MementoConstants.GetMementoColor(playerManager.GetThemeColor()));
		// The frame is lives minus one: 3 lives shows frame 2, while 0 gives -1, which SetFrame
		// ignores.
		remainCounter.SetFrame(playerManager.GetPiggyRemains() - 1);
	}



	/**
	 * プレイ時間を返す
	 */
	public float GetPlayTime() {
		return playTime;
	}



	/**
	 * 残り時間を返す
	 */
	public float GetRemainTime() {
		// Exit
		Exit rExit = mExit.GetComponent<Exit>();
		float total = rExit.GetTotalTime();

		// Goes negative once play time passes the Exit's total; TimeIndicator clamps it for
		// display.
		return (total - playTime);
	}



	/**
	 * プレイ時間を停止する
	 */
	public void PausePlayTime() {
		fTimeStop = true;
	}



	/**
	 * プレイ時間を再開する
	 */
	public void ResumePlayTime() {
		fTimeStop = false;
	}



	/**
	 * プレイ時間を初期化する
	 */
	public void ResetPlayTime() {
		playTime = 0f;
	}



	/**
	 * プレイ時間が止められているか判定
	 */
	public bool isPaused() {
		return fTimeStop;
	}



	/**
	 * ミンピィがあるべき場所にいるか
	 * すなわちミスを判定
	 */
	public bool CheckPlayerPositionOut() {
		// ミンピィ取得
		if(mPiggy == null) {
			// Before a Piggy exists, nothing counts as out.
			return false;
		}

		// ミンピィから状態を取得
		float _x = mPiggy.transform.position.x;
		// z is checked against the MINY and MAXY limits because the field lies in the x-z plane.
		float _z = mPiggy.transform.position.z;

		// 範囲から出ていたらtrue
		return ( _x < MementoConstants.PIGGY_POS_MINX
		|| _x > MementoConstants.PIGGY_POS_MAXX
		|| _z < MementoConstants.PIGGY_POS_MINY
		|| _z > MementoConstants.PIGGY_POS_MAXY );
	}



	/**
	 * ボーナスステージであるか判定
	 */
	public bool IsBonusStage() {
		return playerManager.IsBonusLevel();
	}



	/**
	 * チュートリアルかどうか判定
	 */
	bool TutorialManager() {
		// Levels 1 to LEVEL_COUNT-1 have a tutorial at stage 0, and level 1 also has one at stages
		// 7 and 2.
		int _level = playerManager.GetCurrentLevel();
		int _stage = playerManager.GetCurrentStageNo();

		// 初期チュートリアルステージ
		if(_level > 0 && _level < MementoConstants.LEVEL_COUNT && _stage == 0) {
			mUIManager.SetTutorial(_level, _stage);
			return true;
		}
		// 暗号ステージ
		else if(_level == 1 && _stage == 7) {
			mUIManager.SetTutorial(_level, _stage);
			return true;
		}
		// 加速解説ステージ
		else if(_level == 1 && _stage == 2) {
			mUIManager.SetTutorial(_level, _stage);
			return true;
		}

		return false;
	}

}
