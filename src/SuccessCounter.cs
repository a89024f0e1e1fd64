/*
 * Shows the saved totals as successes over tries, for example "7 / 10", read from PlayerManager.
 */
using UnityEngine;
using UnityEngine.UI;

public class SuccessCounter : MonoBehaviour {
// フィールド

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
		// The text is set in Start; Update does not refresh it.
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
		// Both totals are read from PlayerManager at the moment of the call.
		string msg = playerManager.GetTotalSuccessCounter().ToString() + " / " + playerManager.GetTotalTryCounter().ToString();
		mText.text = msg;
	}
}
