/*
 * Shows the saved success rate as a percentage of PlayerManager totals, computed once in Start.
 */
using UnityEngine;
using UnityEngine.UI;

public class SuccessRate : MonoBehaviour {

	/** PlayerManager */
	PlayerManager playerManager;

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
		playerManager = GameObject.Find("PlayerManager").GetComponent<PlayerManager>();
		mText = GetComponent<Text>();
	}



	/**
	 * 初期化開始後
	 */
	void Start () {
		UpdateText();
	}



	/**
	 * 毎フレーム更新
	 */
	void Update () {
	}



//==========================================================
// 内部メソッド
//==========================================================
	/**
	 * スコアの表示内容更新
	 */
	void UpdateText() {
		int tryCount = playerManager.GetTotalTryCounter();
		int successCount = playerManager.GetTotalSuccessCounter();

		float successRate = 0f;
		string msg;

		// Zero tries skip the division and show "0.0%".
		if(tryCount > 0) {
			// Multiplying by 100f first makes the division floating-point, so 7 of 9 gives 77.777…
			// and is shown as "77.78%".
			successRate = successCount * 100f / tryCount;
			msg = string.Format("{0:f2}", successRate);
		} else {
			msg = "0.0";
		}

		mText.text = msg + "%";
	}
}
