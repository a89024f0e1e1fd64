/*
 * Shows the remaining-lives mark as a sprite. SceneManager picks a frame from frameSprite by
 * index, tints the mark and toggles its renderer, and also shrinks it away when a stage starts.
 * Awake caches the SpriteRenderer that SetFrame and SetVisible use.
 */
using UnityEngine;

public class PlayerCounter : MonoBehaviour {

	/** 表示用スプライトリスト */
	public Sprite[] frameSprite;

	/** 色表示用RedererComponent */
	SpriteRenderer mRenderer;



//==========================================================
// プロパティ
//==========================================================



//==========================================================
// ビルトイン関数
//==========================================================
	/// 初期化
	void Awake() {
		// コンポーネント設定
		mRenderer = GetComponent<SpriteRenderer>();
	}

	/// 初期化
	void Start () {
	
	}
	
	/// 毎フレーム更新
	void Update () {
	
	}



//==========================================================
// 公開メソッド
//==========================================================
	/**
	 *	フレーム指定して表示
	 */
	public void SetFrame(int frame) {

		// Frames outside 0 to MAX_PIGGY_COUNT-1 are ignored, so a call with 0 lives (frame -1)
		// keeps the previous sprite.
		if(frame < 0 || frame >= MementoConstants.MAX_PIGGY_COUNT) {
			// 範囲外
			return;
		}

		mRenderer.sprite = frameSprite[frame];
	}

	/**
	 *	色指定
	 */
	public void SetColor(Color _color) {
		// Looks the renderer up itself rather than using the field cached in Awake.
		SpriteRenderer mRenderer = GetComponent<SpriteRenderer>();

		if(_color == Color.black) {
			_color = Color.grey;
		}
		mRenderer.color = _color;
	}

	/**
	 *	表示ON/OFF
	 */
	public void SetVisible(bool flag) {
		mRenderer.enabled = flag;
	}



//==========================================================
// 内部メソッド
//==========================================================


}
