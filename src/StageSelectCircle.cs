/*
 * A stage marker on the selection dial. It loops a cross-fade between its stage label and a
 * chocolate display, and it colours itself with the theme colour when open or a grey when locked.
 * Clicks are forwarded to the parent object. The parent calls BigScale each frame, which enlarges
 * the marker only when it is in the target zone and open, and IsBig then tells the parent which
 * marker is chosen.
 */
using UnityEngine;
using System.Collections;

public class StageSelectCircle : MonoBehaviour {
	private SoundManager soundManager;

	//ステージ番号文字列
	//セットしてから表示する。
	private TextMesh textMesh;
	private GameObject mText;
	//ちょこだいあらわす文字おとめ
	private GameObject chocoGainGameObject;

	private Renderer mRenderer;
	private Collider mCollider;

	//テーマ色
	private MementoConstants.MEMENTO_COLORS themeColor = MementoConstants.MEMENTO_COLORS.RED;
	
	private Vector3 originalScale;
	
	private bool isBig = false;
	
	/// <summary>
	/// Label alpha. The chocolate display always gets 1 minus this, so one appears as the other
	/// fades.
	/// </summary>
	private float textAlpha = 1.0f;
	private bool fadeTrigger = true;
	private bool isOpen = false;

	private int chocoGain = 0;
	private bool SEflag = true;

	void Awake(){
		soundManager = GameObject.Find ("SoundManager").GetComponent<SoundManager>();
		mRenderer = GetComponent<Renderer> ();
		mCollider = GetComponent<SphereCollider> ();
		
		mText = transform.Find ("StageText").gameObject;
		textMesh = mText.GetComponent <TextMesh>();
		
		originalScale = transform.localScale;

		chocoGainGameObject = transform.Find ("ChocoGain").gameObject;
	}
	
	//テキストに自分にあったクオリティーの値を出す。
	void Start(){
		//テキスト出しとく
		SetTextAlpha (textAlpha);
		chocoGainGameObject.SendMessage ("SetChocoAlpha", 1.0f - textAlpha);
		StartCoroutine ("AlphaLoop");
	}

	void Update(){
		// Resets the facing every frame so the marker stays upright in world space while the
		// parent dial rotates.
		transform.forward = Vector3.forward;
	}

	void FixedUpdate(){

	}

	private void SetTextAlpha(float alpha){
		TextMesh tm = mText.GetComponent <TextMesh>();
		Color tmColor = tm.color;
		tmColor.a = alpha;
		tm.color = tmColor;
	}
	
	//緩急つけたいのでchangerateは3段階式。
	public IEnumerator AlphaLoop(){
		// Holds the label fully shown for twice DIAL_FADE_WAIT before the first fade.
		yield return new WaitForSeconds (MementoConstants.DIAL_FADE_WAIT * 2.0f);
		while(true){
			
			if(fadeTrigger){
				// Alpha moves by DIAL_FADE_SPEED per second. At 0 it pauses for half of
				// DIAL_FADE_WAIT and at 1 for 1.5 times it, which gives the uneven rhythm.
				textAlpha -= MementoConstants.DIAL_FADE_SPEED * Time.deltaTime;
			}else{
				textAlpha += MementoConstants.DIAL_FADE_SPEED * Time.deltaTime;
			}
			
			if(textAlpha < 0.0f){
				textAlpha = 0.0f;
				SetTextAlpha(textAlpha);
				chocoGainGameObject.SendMessage ("SetChocoAlpha", 1.0f - textAlpha);
				fadeTrigger = false;
				yield return new WaitForSeconds(MementoConstants.DIAL_FADE_WAIT / 2.0f);
			}else if(textAlpha > 1.0f){
				textAlpha = 1.0f;
				SetTextAlpha(textAlpha);
				chocoGainGameObject.SendMessage ("SetChocoAlpha", 1.0f - textAlpha);
				fadeTrigger = true;
				yield return new WaitForSeconds(MementoConstants.DIAL_FADE_WAIT * 1.5f);
			}else{
				SetTextAlpha(textAlpha);
				chocoGainGameObject.SendMessage ("SetChocoAlpha", 1.0f - textAlpha);
			}
			
			yield return null;
		}
	}

	/// <summary>
	/// Colour depends only on isOpen. CreateCircles calls this after SetThemeColor, so a locked
	/// marker ends up grey.
	/// </summary>
	public void UpdateOpenStatus(){
		if (isOpen) {
			SetColor (MementoConstants.GetMementoColor (themeColor));
		} else {
			SetColor (MementoConstants.GetMementoColor (MementoConstants.MEMENTO_COLORS.GRAY4CLOSE));
		}
	}

	public void UpdateChocoGain(){
		chocoGainGameObject.SendMessage ("UpdateChocoGain", chocoGain);
	}

	//鍵なしか
	public bool IsOpen(){
		return this.isOpen;
	}

	//開ける
	public void Open(){
		this.isOpen = true;
		UpdateOpenStatus ();
	}
	
	//ステージ番号を文字列指定
	public void SetText(string _text){
		textMesh.text = _text;
	}

	public void SetThemeColor(MementoConstants.MEMENTO_COLORS _mcolor){
		themeColor = _mcolor;
		SetColor (MementoConstants.GetMementoColor (_mcolor));
	}
	
	//色を任意値にセットする
	public void SetColor(Color _color){
		mRenderer.material.SetColor ("_Color", _color);
	}
	
	//取得チョコ獲得数を再現する
	public int GetChocoGain(){
		return chocoGain;
	}

	//取得チョコ獲得数の増減処理
	public void SetChocoGain(int gain){
		// Values outside 0 to 3 are ignored and the previous count is kept.
		if (gain < 0 || gain > 3) {
			return;
		}
		chocoGain = gain;
	}
	
	//クリックしたらStageSelectManagerの何とかメソッドに飛ばす
	public void OnMouseDown(){
		Transform parentTransform = transform.parent;
		if (parentTransform != null) {
			// The parent receives OnChildCircleMouseDown with this marker's GameObject.
			parentTransform.gameObject.SendMessage ("OnChildCircleMouseDown", this.gameObject);
		}
	}

	//ターゲットゾーンに完全に重なっているかの確認。
	//これやると比例ダイヤルチューニング
	public bool IsMouseOn(){
		// Casts upward from y = -10 under the pointer's world x and z for 20 units, so it hits the
		// collider anywhere between heights -10 and 10.
		Vector3 mousePos = Camera.main.ScreenToWorldPoint(Input.mousePosition);
		Ray camRay = new Ray (new Vector3 (mousePos.x, -10.0f, mousePos.z), new Vector3 (0, 1, 0));
		RaycastHit hit;
		return mCollider.Raycast (camRay, out hit, 20.0f);
	}
	
	//包含連絡かえった
	public void BigScale(bool flag){
		// SEflag makes the rotate sound play once each time the marker enters the zone. It is
		// cleared by the first true and reset by a false, and it plays even for locked markers.
		if(SEflag && flag){
			SEflag = false;
			soundManager.PlayMementoSound(MementoConstants.SOUND_DIAL_ROTATE);
		}else if(!SEflag && !flag){
			SEflag = true;
		}
		// Locked markers never enlarge, so IsBig stays false and CheckDialUp cannot pick them.
		if(flag && isOpen){
			transform.localScale = originalScale * 1.25f;
			isBig = true;
		}else{
			transform.localScale = originalScale;
			isBig = false;
		}
	}

	//拡大出来ないならfalseを返す
	public bool IsBig(){
		return isBig;
	}


}
