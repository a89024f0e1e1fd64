/*
 * Runs the stage-select dial. Start tints the centre, hides the guides and target zone, builds one
 * marker per stage around a ring, and shrinks the dial so Update can zoom it to full size before
 * input is accepted. After the zoom, each frame rotates the dial while a clicked marker is dragged
 * and eases it back to zero after release. It also flags markers near the target zone, and on
 * mouse release it loads the scene of the enlarged marker. A press elsewhere that misses both
 * touch masks reverses the zoom and loads the level-select scene, and with no piggies left a
 * curtain blocks selection until ChargePiggy refills them or leaves.
 */
using UnityEngine;
using UnityEngine.UI;

public class StageSelectManager : MonoBehaviour {
	//マネージャ引き取り用
	private PlayerManager pManager;
	private TextManager tManager;
	private SoundManager sManager;

	//循環物フィールド
	public GameObject pfStageSelectCircle;
	/// <summary>
	/// Index is the stage number, and index 0 is the tutorial stage.
	/// </summary>
	private GameObject[] stageSelectCircle;
	//ターゲットゾーン
	private GameObject targetZone;
	//基準線等
	private GameObject innerGuideCircle;
	private GameObject outerGuideCircle;
	
	//選択されるとtrueになる
	private bool isMenuBack = false;
	//遷移演出中にtrueになる
	private bool isEffecting = true;

	//operational constant
	public float dialRadius = 7.8f;
	/// <summary>
	/// Target angle in degrees on the ring. The target zone sits 3 degrees past it, and markers are
	/// counted back from it.
	/// </summary>
	public float dialGoalAngle = 60f;
	/// <summary>
	/// dialMinAngle and dialMaxAngle bound the dial's y rotation in degrees during a drag.
	/// </summary>
	public float dialMinAngle;
	public float dialMaxAngle = 323.5f;
	//ステージ数
	private int stageCounter = MementoConstants.STAGE_COUNT;

	//ゲート↑と同じ値
	//操作円中心
	private GameObject centerCircle;
	private Text mText;
	
	private RawImage noPiggyCurtain;
	private bool noPiggyStatus = false;
	
	private bool isReturning = false;
	/// <summary>
	/// The marker being dragged, or null when there is no drag. It is set only through
	/// OnChildCircleMouseDown.
	/// </summary>
	private GameObject dialingObject = null;
	
	/// <summary>
	/// True while the tutorial marker is fading out, false while it is fading back in.
	/// </summary>
	private bool stage1EffectDirection = true;
	

	//タッチ判定ブロッカー
	private BoxCollider touchMask1;
	private BoxCollider touchMask2;



	//MonoBehaviour
	void Awake(){
		//マネージャーエリア
		pManager = GameObject.Find ("PlayerManager").GetComponent<PlayerManager>();
		tManager = GameObject.Find ("TextManager").GetComponent<TextManager> ();
		sManager = GameObject.Find ("SoundManager").GetComponent<SoundManager> ();

		stageSelectCircle = new GameObject[stageCounter];

		//Ｆ３使わないのをcircleに入れた…
		targetZone = GameObject.Find ("TargetZone");
		innerGuideCircle = GameObject.Find ("InnerCircle");
		outerGuideCircle = GameObject.Find ("OuterCircle");
		centerCircle = GameObject.Find ("CenterCircle");
		mText = GameObject.Find("StageSelectText").GetComponent<Text>();
		noPiggyCurtain = GameObject.Find ("NoPiggyCurtain").GetComponent<RawImage>();
		touchMask1 = GameObject.Find("TouchMask1").GetComponent<BoxCollider>();
		touchMask2 = GameObject.Find("TouchMask2").GetComponent<BoxCollider>();
	}

	//各種初期化操作
	void Start(){

		SetThemeColor (pManager.GetThemeColor());

		innerGuideCircle.SetActive (false);
		outerGuideCircle.SetActive (false);
		targetZone.SetActive (false);

		CreateCircles ();

		// The dial starts at 10% width and depth. isEffecting starts true, so Update zooms it up
		// to 1.
		this.transform.localScale = new Vector3 (0.1f, 1.0f, 0.1f);
		//キャラクタがいなくてもプレイ可能に。
		mText.text = tManager.GetString("TXT_STAGE_SELECT_GUIDE");
		// The curtain is given full colour alpha, then cross-faded to zero instantly, so later
		// CrossFadeAlpha calls fade it in from invisible.
		noPiggyCurtain.enabled = false;
		SetCurtainAlpha (1.0f);
		noPiggyCurtain.CrossFadeAlpha (0.0f, 0.0f, true);
		noPiggyCurtain.enabled = true;
		// With no piggies left, the curtain fades in and selection is blocked through
		// noPiggyStatus.
		if(pManager.GetPiggyRemains() <= 0){
			noPiggyStatus = true;
			noPiggyCurtain.CrossFadeAlpha (MementoConstants.NOPIGGY_CURTAIN_ALPHA, MementoConstants.NOPIGGY_CURTAIN_DELAY, true);
			mText.text =  tManager.GetString("TXT_STAGE_SELECT_NO_PIGGY");
		}
	}
	
	void Update(){
		//ピギーが補充されたよ。もう自前で確認する。
		if (pManager.GetPiggyRemains () > 0) {
			noPiggyCurtain.CrossFadeAlpha (0.0f, MementoConstants.NOPIGGY_CURTAIN_DELAY, true);
			noPiggyStatus = false;
			mText.text =  tManager.GetString("TXT_STAGE_SELECT_GUIDE");
		}
		//ステージ移行効果
		if (isEffecting) {
			if(!isMenuBack){
				//開始時にステージセレクトサークルが効果が掛かる
				Vector3 scale = this.transform.localScale;
				float scaleValue = scale.x;
				// Zooms in at STAGE_SELECT_EFFECT_ZOOM_DELTA per second. On reaching 1, the zone
				// and guides appear and input starts.
				scaleValue += MementoConstants.STAGE_SELECT_EFFECT_ZOOM_DELTA * Time.deltaTime;
				if(scaleValue > 1.0f){
					scaleValue = 1.0f;
					isEffecting = false;
					targetZone.SetActive(true);
					innerGuideCircle.SetActive (true);
					outerGuideCircle.SetActive (true);
				}
				this.transform.localScale = new Vector3(scaleValue, 1.0f, scaleValue);	
			}else{
				Vector3 scale = this.transform.localScale;
				float scaleValue = scale.x;
				// Zooms out to 0.1, then loads the level-select scene.
				scaleValue -= MementoConstants.STAGE_SELECT_EFFECT_ZOOM_DELTA * Time.deltaTime;
				if(scaleValue < 0.1f){
					scaleValue = 0.1f;
					isEffecting = false;
					Application.LoadLevel(MementoConstants.SCENENAME_LEVELSELECT);
				}
				this.transform.localScale = new Vector3(scaleValue, 1.0f, scaleValue);	
			}
		} else {

			//チュートリアルステージ共通化
			if(pManager.GetFirstStageSelectFlag()){
				//ステージ1が基準点において表示が変わるエフェクト
				Renderer rend = stageSelectCircle [0].GetComponent<Renderer>();
				Renderer tzRend = targetZone.GetComponent<Renderer>();
				Color color =  rend.material.GetColor("_Color");
				Color tzColor = tzRend.material.color;
				if(stage1EffectDirection){
					color.a = Mathf.Lerp (color.a, 0, Time.deltaTime * 3.0f);
				}else{
					color.a = Mathf.Lerp (color.a, 1.0f, Time.deltaTime * 1.0f);
				}
				
				//逆方向から1/3くらいで向き反転
				if(!stage1EffectDirection && 1.0f - color.a < 0.35f){
					stage1EffectDirection = true;
					//下端から1/10くらいで向き反転
				}else if(stage1EffectDirection && color.a < 0.10f){
					stage1EffectDirection = false;
				}
				rend.material.SetColor ("_Color", color);

				tzColor.r = tzColor.g = tzColor.b = color.a;
				tzRend.material.color = tzColor;
			}
			
			//回す
			DialMenu ();

			//選択次第で移行
			if (!noPiggyStatus) {
				//ピギーがロック表示ならはじく
				ProcessStageCircleOnTarget ();
				// ProcessStageCircleOnTarget runs just before this, so the enlarged state it reads
				// is current for this frame.
				int result = CheckDialUp ();
				if (result > -1) {
					GotoStage (result); 
				}
			}
		}
	}

	//エイリアスのみ
	private void SetCurtainAlpha(float alpha){
		Color color = noPiggyCurtain.color;
		color.a = alpha;
		noPiggyCurtain.color = color;
	}
	

	//すべてのステージサークルに対して、ターゲット範囲にあるなら広げ、無いなら戻すメッセージを送る。
	private void ProcessStageCircleOnTarget(){
		// The loop bound is the same constant used to size the marker array.
		for (int i = 0; i < MementoConstants.STAGE_COUNT; i++) {
			if (Vector3.Distance (stageSelectCircle [i].transform.position, targetZone.transform.position) < MementoConstants.SELECT_ON_DISTANCE) {
				stageSelectCircle [i].SendMessage ("BigScale", true);
			} else {
				stageSelectCircle [i].SendMessage ("BigScale", false);
			}
		}
	}

	//戻り演出開始。べつメソッド。rotateとかはきっと始めになんとなく置かれる。
	private void BeginMenuBack(){
		// A request during a zoom is ignored, so the exit cannot restart mid-effect.
		if(isEffecting){
			return;
		}
			targetZone.SetActive(false);
			innerGuideCircle.SetActive (false);
			outerGuideCircle.SetActive (false);
			isMenuBack = true;
			isEffecting = true;
	}

	//選択されているステージ番号を探して返す
	private int CheckDialUp(){
		if(isEffecting){
			return -1;
		}

		//押してる顔ターゲットがある時だけダイヤルが起動する。
		if (Input.GetMouseButtonUp (0)) {
			for (int index = 0; index < stageSelectCircle.Length; index++) {
				StageSelectCircle circle = stageSelectCircle [index].GetComponent<StageSelectCircle> ();
				if (circle.IsBig ()) {
					return index;
				}
			}
		}
		return -1;
	}
	
	
	//回すよ！
	private void DialMenu() {
		if (dialingObject != null) {

			//回してすすむ
			if (Input.GetMouseButton (0)) {
				Vector3 mousePos = Camera.main.ScreenToWorldPoint (Input.mousePosition);
				mousePos.y = 0;
				
				//指が大きく動いているときには選択無効
				if (Vector3.Distance (mousePos, dialingObject.transform.position) > MementoConstants.DIAL_LIMIT_DISTANCE) {
					dialingObject = null;
					isReturning = true;
					return;
				}
				
				// Both angles are measured clockwise from +z in the 0 to 360 range.
				float currentAngle = GetAngleFromForwardLine (dialingObject.transform.position);
				float mouseAngle = GetAngleFromForwardLine (mousePos);
				float deltaAngle = 0;
				
				//前回のマウスポジションから移動してる時、移行角度がぶれたのを直す。
				if (Mathf.Abs (mouseAngle - currentAngle) > 1.0f) {
					
					//極端に遠いとき、回転方向を間違ったので直す。指設置と指離せの直前だけ短い。
					if (mouseAngle - currentAngle > 300) {
						// Corrects wrap-around. With the marker at 350 and the pointer at 5, the
						// difference of -345 is under -300, so the pointer becomes 365 and the
						// dial turns +15.
						currentAngle += 360;
					} else if (mouseAngle - currentAngle < -300) {
						mouseAngle += 360;
					}
					
					//親のメニューを選んだ時の角度量を変更。
					//角度差、大きくて90度前後。基本は数度動く。
					deltaAngle = mouseAngle - currentAngle;
					// Jumps over 90 degrees in one frame are discarded.
					if (Mathf.Abs (deltaAngle) > 90) {
						deltaAngle = 0;
					}
					float currentRot = this.transform.rotation.eulerAngles.y;
					float goalRot = currentRot + deltaAngle;
					goalRot = goalRot - (goalRot / 360.0f);
					
					//親メニューを制限値によって止める。
					Quaternion rotation = new Quaternion();
					// Past either limit the rotation is pinned to that limit. Otherwise the dial
					// turns by the frame's delta.
					if (goalRot > dialMaxAngle) {
						rotation.eulerAngles = new Vector3 (0, dialMaxAngle, 0);
						this.transform.rotation = rotation;							
					} else if (goalRot < dialMinAngle) {
						rotation.eulerAngles = new Vector3 (0, dialMinAngle, 0);
						this.transform.rotation = rotation;	
					} else {
						this.transform.Rotate (new Vector3 (0, deltaAngle, 0));
					}
				}
				
			} 
			
			//回し終わる
			else {
				// Releasing the button ends the drag and starts easing back.
				dialingObject = null;
				isReturning = true;
			}
		}

		//平常値に戻りたい
		else if (isReturning) {
			// Each frame lerps the Euler angles toward zero. The return ends once they are within
			// 0.1 of zero.
			Vector3 currentAngle =
				Vector3.Lerp (this.transform.rotation.eulerAngles, Vector3.zero, Time.deltaTime * MementoConstants.DIAL_RETURN_SPEED);
			Quaternion rotation = new Quaternion();
			rotation.eulerAngles = currentAngle;
			this.transform.rotation = rotation;

			if (Vector3.Distance (currentAngle, Vector3.zero) < 0.1f) {
				this.transform.forward = Vector3.forward;
				isReturning = false;
			}
		} 

		//平常値なら戻った演出へ
		//マスク被りもダメ。邪魔出来ないようBoxを作って要る。
		else if (Input.GetMouseButtonDown(0) && !CheckTouchMask()){
			// Only reached when idle. A press outside both touch masks leaves the screen.
			BeginMenuBack();
		}
	}

	//MonoBehaviour型defStart実装部
	private void CreateCircles(){
		int currentLevel = pManager.GetCurrentLevel ();

		//スタート時に画面外に置く
		Vector3 pos = new Vector3 (0, 100f, 0);

		// Markers are first spawned at y = 100, then moved onto the ring.
		Vector3 vec = Vector3.forward;
		// The target zone goes 3 degrees past dialGoalAngle on the ring and keeps its own height.
		vec = Quaternion.Euler (0, dialGoalAngle + 3.0f, 0) * vec;
		targetZone.transform.position =
				new Vector3(vec.x * dialRadius, targetZone.transform.position.y, vec.z * dialRadius);

		for (int index = 0; index < stageSelectCircle.Length; index++ ) {
			//そびえ立つビッグステージ
			stageSelectCircle[index] = Instantiate (pfStageSelectCircle, pos, Quaternion.identity);
			//親付ける
			stageSelectCircle[index].transform.parent = this.transform;
			//初回はテキストセットしてやる。
			if(index == 0){
				stageSelectCircle[index].SendMessage("SetText", MementoConstants.TUTORIAL_STAGE_TEXT);
			}else{
				stageSelectCircle[index].SendMessage("SetText", index.ToString());
			}
			stageSelectCircle[index].SendMessage("SetThemeColor", pManager.GetThemeColor());

			//座標決定。ベクター値や角度求めるのは親クラス基準。
			//リング半径78、取りたい位置角度60、半径値と角度はここでのみ操作
			vec = Vector3.forward;
			// Uses integer division. If STAGE_COUNT were 5, the step would be 360 / 6 = 60, so
			// with a goal of 60, index 0 sits at 0 degrees and index 1 at -60.
			vec = Quaternion.Euler (0, dialGoalAngle - (360 / (stageCounter + 1) * (index + 1)), 0) * vec;

			stageSelectCircle[index].transform.position = vec * dialRadius;

			//一個前が開いているなら開いているスタイル。じゃなきゃ閉まってる伝える。
			if(pManager.GetStageStatus(currentLevel,index)){
				// Only stages whose status is true open. UpdateOpenStatus then applies the theme
				// or grey colour either way.
				stageSelectCircle[index].SendMessage("Open");
			}
			stageSelectCircle[index].SendMessage("UpdateOpenStatus");
			// The count is set before UpdateChocoGain pushes it to the display.
			stageSelectCircle [index].SendMessage ("SetChocoGain", pManager.GetStageChocoGain (pManager.GetCurrentLevel (), index));
			stageSelectCircle [index].SendMessage ("UpdateChocoGain");
		}
	}

	//背景ガワの色
	private void SetThemeColor(MementoConstants.MEMENTO_COLORS _mcolor){
		Renderer rend;
		Color color = MementoConstants.GetMementoColor(_mcolor);
		rend = centerCircle.GetComponent<Renderer>();
		rend.material.SetColor("_Color", color);
	}


	//格納子供メソッド
	//子供が押されると、親が操作しているかどうか、親が戻り中かどうかを伝える。
	public void OnChildCircleMouseDown(GameObject _object){
		if(dialingObject != null || isReturning || noPiggyStatus){
			return;
		}
		dialingObject = _object;
	}

	private float GetAngleFromForwardLine(Vector3 position) {
		// For example, (1,0,1) gives 45 and (-1,0,1) gives 315, while points on the z axis give 0
		// or 180.
		if (position.x > 0) {
			return Vector3.Angle(Vector3.forward, position);
		} else if (position.x < 0) {
			return 360.0f - Vector3.Angle(Vector3.forward, position);
		} else if (position.z >= 0){
			return 0f;
		} else {
			return 180f;
		}
	}

	//クエスト中u
	//Indexを受けて場面を切り替えるよ。
	private void GotoStage(int index){
		//チュートリアルフラグを初めにセットしとこう。リロードしても動作するし。
		if (pManager.GetFirstStageSelectFlag ()) {
			// The tutorial flag is cleared and saved before the scene loads.
			pManager.SetFirstStageSelectFlag (false);
			pManager.SaveData ();
		}
		int level = pManager.GetCurrentLevel ();
		string prefix = MementoConstants.SCENENAME_PREFIX;
		string mid = MementoConstants.SCENENAME_MID_SYMBOL;
		// The scene name is prefix, level, separator and stage index concatenated.
		string dstStageLevelName = prefix + level.ToString () + mid + index.ToString ();

		//プレイヤーステージ設定送信→プレイヤーがステージナンバー教える
		pManager.SetCurrentStageNo (index);
		sManager.PlayMementoSound(MementoConstants.SOUND_STAGE_SELECT);
		Application.LoadLevel (dstStageLevelName);
	}
	
	
	//ダイヤル回して移行するプロセスで反応を返さないタッチブロッカーを実装
	//回す時に邪魔な要素
	private bool CheckTouchMask(){
		Vector3 mousePos = Camera.main.ScreenToWorldPoint(Input.mousePosition);
		//投げっぱレイシンドロームがエフェクト実装したから届かないっつってから足した
		mousePos.y = 10.0f; 

		RaycastHit hit;
		// Casts down from height 10 for 20 units, so a mask is found anywhere between heights 10
		// and -10.
		Ray camRay = new Ray (mousePos, new Vector3 (0, -1, 0));
		
		//邪魔なボタンか？全部あちゃってるかチェックすんねん。
		if (touchMask1.Raycast (camRay, out hit, 20.0f)) {
			return true;
		}
		if (touchMask2.Raycast (camRay, out hit, 20.0f)) {
			return true;
		}
		return false;
	}

	public void ChargePiggy(){
		//ピギーがないなら起動しない。
		if (pManager.GetPiggyRemains () > 0) {
			// Does nothing while piggies remain.
			return;
		}
		// With enough cookies, refills the piggies, pays and saves, and the next Update lifts the
		// curtain. Otherwise it cancels any drag and leaves the screen.
		if (pManager.GetCookieCount () >= MementoConstants.CONTINUE_COOKIE_PAY) {
			sManager.PlayButtonSound1 ();
			pManager.SetFullPiggyRemains ();
			pManager.DecreaseCookie (MementoConstants.CONTINUE_COOKIE_PAY);
			pManager.SaveData ();
		} else {
			dialingObject = null;
			isReturning = true;
			BeginMenuBack();
		}
	}
}
