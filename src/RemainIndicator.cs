using UnityEngine;
using UnityEngine.UI;

public class RemainIndicator : MonoBehaviour {
// フィールド

	/** PlayerManager */
	PlayerManager pManager;

	/** 残基表示Text */
	Text mText;

	/** 変化量表示Text */
	Text deltaText;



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
		// Scene objects are looked up by name; renaming "PlayerManager", "Text" or "DeltaText"
		// breaks this at startup.
		pManager = GameObject.Find("PlayerManager").GetComponent<PlayerManager>();
		mText = transform.Find("Text").GetComponent<Text>();
		deltaText = transform.Find("DeltaText").GetComponent<Text>();
	}

	/**
	 * 初期化開始後
	 */
	void Start () {
		// 変化量テキストの表示内容クリア
		deltaText.text = string.Empty;
		// 変化量テキストの色
		deltaText.color = MementoConstants.GetMementoColor(MementoConstants.MEMENTO_COLORS.GREEN);
	}

	/**
	 * 毎フレーム更新
	 */
	void Update () {
		// The remaining count is re-read every frame, so no one has to notify this indicator when
		// lives change.
		mText.text = pManager.GetPiggyRemains().ToString();
	}



//==========================================================
// 公開メソッド
//==========================================================
	/**
	 *	変化量テキストの表示
	 */
	public void SetDeltaText(string _text) {
		deltaText.text = _text;
		// A newer text cancels the pending clear of the older one and schedules its own.
		CancelInvoke ("ResetDeltaText");
		Invoke ("ResetDeltaText", MementoConstants.DELTATEXT_DELAY);
	}

	/**
	 *	変化量テキストの表示消去
	 */
	void ResetDeltaText() {
		deltaText.text = string.Empty;
	}
}
