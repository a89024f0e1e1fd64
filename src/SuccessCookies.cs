/*
 * Shows up to three cookie icons for a result. Awake finds the three child objects, DisplayCookies
 * turns on as many as the count, and HideCookies turns all of them off.
 */
using UnityEngine;

public class SuccessCookies : MonoBehaviour {

	GameObject cookie1;
	GameObject cookie2;
	GameObject cookie3;



//==========================================================
// プロパティ
//==========================================================



//==========================================================
// ビルトイン関数
//==========================================================
	/// 初期化
	void Awake() {
		// オブジェクト取得
		cookie1 = transform.Find("SuccessCookie1").gameObject;
		cookie2 = transform.Find("SuccessCookie2").gameObject;
		cookie3 = transform.Find("SuccessCookie3").gameObject;
	}



//==========================================================
// 公開メソッド
//==========================================================
	/**
	 * 成績を表示させる
	 */
	public void DisplayCookies(int cookie_count) {
		// Only turns icons on, so showing a lower count after a higher one needs HideCookies
		// first. Example: 2 activates the first two, and 0 or less activates none.
		if(cookie_count >= 1) {
			cookie1.SetActive(true);
		}
		if(cookie_count >= 2) {
			cookie2.SetActive(true);
		}
		if(cookie_count >= 3) {
			cookie3.SetActive(true);
		}
	}



	/**
	 * 成績を非表示にさせる
	 */
	public void HideCookies() {
		cookie1.SetActive(false);
		cookie2.SetActive(false);
		cookie3.SetActive(false);
	}



//==========================================================
// 内部メソッド
//==========================================================
}
