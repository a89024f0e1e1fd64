/*
 * Rewrites a label every frame with the current stage from PlayerManager: Bonus Stage, a tutorial
 * label for stage 0, or level and stage.
 */
using UnityEngine;
using UnityEngine.UI;

public class StageIndicator : MonoBehaviour {
// フィールド

	/** PlayerManager */
	PlayerManager pManager;

	/** 表示Text */
	Text mText;



//==========================================================
// プロパティ
//==========================================================



//==========================================================
// ビルトイン関数
//==========================================================
	/**
	 * 起動時初期化1
	 */
	void Awake () {
		// 各インスタンス
		pManager = GameObject.Find("PlayerManager").GetComponent<PlayerManager>();
		mText = GetComponent<Text>();
	}


	/**
	 * 毎フレーム更新
	 */
	void Update () {
		string msg;

		// A bonus level takes precedence over the level and stage numbers.
		if(pManager.IsBonusLevel()) {
			msg = "Bonus Stage";
		} else {
			int tmpLevel = pManager.GetCurrentLevel();
			int tmpStage = pManager.GetCurrentStageNo();

			if(tmpStage == 0) {
				msg = "tutorial " + tmpLevel.ToString();
			} else {
				// Example: level 2 stage 5 gives "Stage  2-5", with two spaces.
				msg = "Stage  " + tmpLevel.ToString() + "-" + tmpStage.ToString();
			}
		}

		mText.text = msg;
	}



//==========================================================
// 公開メソッド
//==========================================================


}
