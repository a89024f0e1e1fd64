/*
 * Shows the stage's remaining time each frame as whole seconds from SceneManager, or "00" on bonus
 * stages.
 */
using UnityEngine;
using UnityEngine.UI;

public class TimeIndicator : MonoBehaviour {

	/** SceneManager */
	SceneManager sManager;

	/** 表示Text */
	Text mText;



//==========================================================
// プロパティ
//==========================================================



//==========================================================
// ビルトイン関数
//==========================================================
	/**
	 * 初期化
	 */
	void Awake () {
		// マネージャー群取得
		sManager = GameObject.Find("SceneManager").GetComponent<SceneManager>();

		// 表示Text取得
		mText = transform.Find("Text").GetComponent<Text>();
	}



	/**
	 * 毎フレーム更新
	 */
	void Update () {
		float f = sManager.GetRemainTime();
		if(f < 0f) {
			f = 0f;
		}

		if(sManager.IsBonusStage()) {
			mText.text = "00";
		} else {
			// Negative time was clamped to 0 above, then the value is rounded down: 12.7 shows
			// "12" and -3 shows "0".
			mText.text = Mathf.FloorToInt(f).ToString();
		}
	}
}
