/*
 * Swaps the texture on the child image01 RawImage; SceneManager's TutorialRoutine calls
 * SetTexture2 and then SetTexture3 by SendMessage on level 1 stage 2, one click apart.
 */
using UnityEngine;
using UnityEngine.UI;

public class TutorialImages : MonoBehaviour {

	public Texture tutorialImage2;
	public Texture tutorialImage3;

	RawImage tutorialImage;


//==========================================================
// プロパティ
//==========================================================



//==========================================================
// ビルトイン関数
//==========================================================
	/// 初期化
	void Awake() {
		// The first picture is whatever image01 already shows; only pages two and three come from
		// the inspector fields.
		tutorialImage = transform.Find("image01").GetComponent<RawImage>();
	}



//==========================================================
// 公開メソッド
//==========================================================
	/**
	 * テクスチャ２に差し替え
	 */
	public void SetTexture2() {
		tutorialImage.texture = tutorialImage2;
	}

	/**
	 * テクスチャ３に差し替え
	 */
	public void SetTexture3() {
		tutorialImage.texture = tutorialImage3;
	}



//==========================================================
// 内部メソッド
//==========================================================
}
