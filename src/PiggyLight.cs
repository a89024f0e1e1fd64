/*
 * Drives a body launched by slingshot. Each Update reads the left mouse button to begin, continue
 * and release a pull. Each FixedUpdate turns the rigidbody toward its velocity and switches
 * between a cube form and a sphere form by speed. A press starts a pull only when a ray from the
 * main camera hits the box collider. Dragging then places the body on the floor plane along the
 * pull and stretches the child parts, and release fires an impulse opposite the pull and spawns a
 * tail. The form is held only in which of the two child bodies is active, and isPulling with
 * isMoving reports whether the body is at rest.
 */
using UnityEngine;
using System.Collections;

public class PiggyLight : MonoBehaviour {

	public GameObject pTail;

	private GameObject piggyFace;
	private GameObject piggyBody;
	private GameObject sphereBody;
	private GameObject piggyTail;
	private GameObject guideLine;

	//タッチ位置
	private Vector3 posOriginal;
	//タッチ時のピギーの拡大率
	private Vector3 scaleOriginal;
	//ワープ時タッチ時のトレールの拡大率
	private Vector3 scaleOriginal4Warp;
	//タッチ時の初速度
	private Vector3 velocityOriginal;
	//チョコ中央最大サイズ
	private Vector3 bodyScaleOriginal;
	//スフィア最大サイズ
	private Vector3 sphereScaleOriginal;

	//ピギーのメメント色
	private MementoConstants.MEMENTO_COLORS piggyColor = MementoConstants.MEMENTO_COLORS.RED;
	//ピギーの現在色
	private Color colorBody;

	private bool isPulling;
	//動いているフラグ。エフェクト、モーションに使用。
	private bool isMoving;
	private bool isBig;
	
	private Rigidbody rigidBody;
	private BoxCollider boxColl;
	private SphereCollider sColl;
	//発射台検知用レイヤーマスク
	private LayerMask maskFloor;

	//ピギーが防衛装置や障壁に接触しているとき、そのメメントを格納する。
	private Collider currentStayCollider;

	/// <summary>
	/// Caps the pull length in world units. The body is drawn back half of the capped length and
	/// launched with that half times seedPower: a 5 unit drag is capped to 3, so the body moves
	/// back 1.5 and the impulse is 1.5 * 10 = 15.
	/// </summary>
	public float maxMagnitude = 3.0f;
	//ロケット推進力
	public float seedPower = 10.0f;

	void Awake(){
		//マウスポジションからRaycastに参加するObject
		piggyFace = transform.Find("PiggyFace").gameObject;
		piggyBody = transform.Find ("PiggyBody").gameObject;
		sphereBody = transform.Find ("SphereBody").gameObject;
		guideLine = transform.Find ("GuideLine").gameObject;
		//rigidBodyはここで取る
		rigidBody = GetComponent<Rigidbody> ();
		boxColl = GetComponent<BoxCollider> ();
		sColl = GetComponent<SphereCollider> ();
		//レイヤーを取得
		maskFloor =  LayerMask.GetMask ("Floor");

		// Colour is resolved in Awake so Start can paint it. If SetMementoColor runs before Start,
		// Start reapplies that newer colour, because SetColor stores it in colorBody.
		colorBody = MementoConstants.GetMementoColor(piggyColor);
	}
	
	void Start(){
		piggyTail = null;
		isPulling = false;
		isMoving = false;
		isBig = false;
		
		//元のcubeサイズをキープ
		bodyScaleOriginal = piggyBody.transform.localScale;
		// Rest scales are captured once here. resetPiggyParts and the short-pull branch of pulling
		// restore these values.
		sphereScaleOriginal = sphereBody.transform.localScale;

		SetColor(colorBody);
	}
	
	void FixedUpdate(){
		// A body that is exactly still keeps its current form and isMoving value.
		if(rigidBody.velocity.sqrMagnitude <= 0){
			//速度0なら何もしない
			return;
		}

		//パチンコとっくん用の状態フラグ分岐、stoprot的な。
		if(rigidBody.velocity.sqrMagnitude > 0.3f){
			//速度がちゃんとあるなら向きを修正
			var target = Quaternion.LookRotation (rigidBody.velocity);
			// The threshold 0.3 is on squared speed, about 0.55 units per second. Above it the
			// body faces its motion and becomes a sphere; below it the body returns to a cube and
			// isMoving is cleared.
			rigidBody.MoveRotation(target);
			if(!IsSphereForm()){
				TransformPiggy("SPHERE");
			}
			isMoving = true;
		}else{
			//速度が足りないなら校正する
			if (!IsCubeForm ()) {
				TransformPiggy ("CUBE");
				rigidBody.isKinematic = true;
				rigidBody.isKinematic = false;
				isMoving = false;
			}
		}
	}
	
	void Update(){
		SlingProcedure();
	}

	public void SetMementoColor(MementoConstants.MEMENTO_COLORS m_color){
		Color color = MementoConstants.GetMementoColor (m_color);
		//子供を逆色で塗るので反転してキープ。
		piggyColor = m_color;
		//ボディカラーを引数で移行
		SetColor(color);
	}
	
	//自分自身と構成オブジェクトを変色する。子供を変色するときは反色で指定されるので、ボディカラーに直す。
	public void SetColor(Color color){
		// Both parts are switched on for the SetColor messages and then put back to their saved
		// active state, so the current form survives the recolour.
		bool flagP = piggyBody.activeSelf;
		bool flagS = sphereBody.activeSelf;
		piggyBody.SetActive (true);
		sphereBody.SetActive (true);
		
		piggyBody.SendMessage ("SetColor", color);
		sphereBody.SendMessage ("SetColor", color);
		piggyBody.SetActive (flagP);
		sphereBody.SetActive (flagS);

		if (piggyTail != null) {
			piggyTail.SendMessage ("SetColor", color);
		}
		colorBody = color;
	}
	
	//パチンコ用ビヘイビア終了。こっちで座標まで固定するviable
	public bool isStop(){
		// Reports rest only when no pull is in progress and isMoving is false. After release,
		// isMoving is set by DelayedMoveFlagSet one fixed step later.
		return !(isPulling || isMoving);
	}

	//StopRotに代わる動作
	public void Stop(){
		rigidBody.velocity = Vector3.zero;
	}
	
	//ピギーのしっぽを特定の座標に出す
	private void SetTail(){
		// A new tail is parented at the body's local origin and painted with the current body
		// colour.
		piggyTail = Instantiate (pTail);
		piggyTail.transform.parent = this.transform;
		piggyTail.transform.localPosition = Vector3.zero;
		piggyTail.SendMessage ("SetColor", colorBody);
		if (isBig) {
			piggyTail.SendMessage ("Magnify");
		}
	}
	
	//しっぽ消す
	private void ResetTail(){
		if(piggyTail == null){
			return;
		}
		Destroy(piggyTail);
		piggyTail = null;
	}

	

	//MonoBehaviour
	void OnCollisionEnter(Collision coll){
	}

	void OnTriggerEnter(Collider coll){
	}

	void OnTriggerStay(Collider coll){
	}
	
	void OnTriggerExit(Collider coll){
	}
	

	//以下スリングショット用
	
	//マウスドラッグ毎の手動操作処理※isPulling有効時のみ
	private void SlingProcedure(){
		// The three checks run in this order in one frame. GetMouseButton is also true on the
		// press frame, so a pull that starts here also runs pulling() in the same frame.
		if(!isPulling && Input.GetMouseButtonDown(0)){
			//ピギー起動へ。
			pullBegin ();
		}
		
		//マウスドラッグ中のピギー状態
		if(isPulling && Input.GetMouseButton(0)){
			//マウスのある方向ベクトルをmousePosにもつ。
			pulling ();
		}
		
		//引っ張り終了、マウスを離した時に手を離す。
		if(isPulling && Input.GetMouseButtonUp(0)){
			//ピギー起動へ
			pullRelease();
		}
	}
	
	//ピギー操作開始
	private void pullBegin(){
		// Presses are ignored while time is stopped.
		if(Time.timeScale == 0){
			return;
		}
		//BoxCollider起動
		boxColl.enabled = true;
		//マウスポジションをレイキャストで当てる
		Ray camRay = Camera.main.ScreenPointToRay(Input.mousePosition);
		RaycastHit hit;
		// The box collider is enabled only for this self-raycast and disabled again right after,
		// whether the ray hit or not.
		if (boxColl.Raycast (camRay, out hit, MementoConstants.CAMRAY_LENGTH)) {
			//地上のマウス座標を見つけたら
			rigidBody.velocity = Vector3.zero;
			// These snapshots are the reference for every drag position, the stretch scale and the
			// release vector until the next pull.
			posOriginal = transform.position;
			scaleOriginal = piggyBody.transform.localScale;
			isPulling = true;
			//sphereのコライダーを無効に(重なるとマウス出来ない）
			sColl.enabled = false;
			ResetTail ();
			guideLine.SetActive (true);
		}
		//Raycastが当たろうが外れようが毎回マウス位置を計算する。
		boxColl.enabled = false;
	}
	
	//マウスで引っ張り中。
	private void pulling(){
		//CameraとマウスRayで当たり判定とる。Floorleyerに当たるやつ。
		Ray camRay = Camera.main.ScreenPointToRay(Input.mousePosition);
		RaycastHit hit;
		// Only the Floor layer is hit. A miss cancels the pull in the else branch and puts
		// everything back at the start position.
		if (Physics.Raycast (camRay, out hit, MementoConstants.CAMRAY_LENGTH, maskFloor)) {
			//ベクトル、初期位置から現在位置
			Vector3 latestPosition = hit.point;
			// Height is dropped so the pull vector lies in the horizontal plane.
			latestPosition.y = 0;
			// The vector points from the pointer back to the start, which is the launch direction.
			Vector3 vPullingOrigin2Mouse = posOriginal - latestPosition;
			
			//マウス座標と初期座標を引けるのでベクトルと大きさがとれる。ピギーを押す方向はマウスとの差。
			float magnitude = vPullingOrigin2Mouse.magnitude;
			
			//あまりに引っ張りすぎる速度を最大値に固定する。
			if (magnitude > maxMagnitude) {
				magnitude = maxMagnitude;
			}

			// The direction is kept but the length is capped. For example, a start at (0,0,0) with
			// the pointer at (0,0,-4) gives (0,0,4), capped to (0,0,3).
			Vector3 mousePos = vPullingOrigin2Mouse.normalized * magnitude;

			// The body sits half the capped pull behind the start. In the example above it sits at
			// z = -1.5.
			float moveX = posOriginal.x - mousePos.x / 2.0f;
			float moveZ = posOriginal.z - mousePos.z / 2.0f;
			
			//Piggybox位置指定
			transform.position = new Vector3 (moveX, 0, moveZ);
			
			//引っ張ってる間はピギーをscaleを拡大（縦方向）
			if(magnitude > 0.5f){
				// Past 0.5 units both parts show. The box is narrowed to 75% width and stretched
				// to at least the pull length.
				TransformPiggy("SLING");
				piggyBody.transform.localScale = new Vector3 (scaleOriginal.x * 0.75f, scaleOriginal.y, Mathf.Max(scaleOriginal.z, magnitude));
				// The face slides to the stretched front edge. With magnitude 3 and a face depth
				// of 1 it sits at z = 1, and the sphere sits at -(1 + 0.7) = -1.7.
				float faceLength = Mathf.Max (0, magnitude/2 - piggyFace.transform.localScale.z/2);
				//顔部分が大きくならないように縁に固定。
				piggyFace.transform.localPosition = new Vector3 (0, 0, faceLength);
				//箱を後方向へ
				piggyBody.transform.localPosition = new Vector3 (0, 0, -0.4f);
				//球を後方のさらに先に
				sphereBody.transform.localPosition = new Vector3 (0, 0, -(faceLength+0.7f));
			}else{
				resetPiggyParts();
				//引っ張ってないときには顔も箱も中央に移動。
				piggyBody.transform.localScale = bodyScaleOriginal;
				TransformPiggy("CUBE");
			}

			//ピギー向きを亜無理して方向を向かせる
			var target = Quaternion.LookRotation(vPullingOrigin2Mouse);
			rigidBody.MoveRotation(target);

		} else {
			//引っ張りを中止し、初期状態へ復帰
			isPulling = false;
			sColl.enabled = true;
			//Piggybox位置指定
			transform.position = posOriginal;
			piggyBody.transform.localScale = scaleOriginal;
			TransformPiggy("CUBE");
			guideLine.SetActive(false);
			resetPiggyParts();
		}
		
	}

	//マウスを話した処理
	private void pullRelease(){
		isPulling = false;
		guideLine.SetActive (false);
		sColl.enabled = true;
		//ベクトルと大きさがとれる。ピギーを押す方向はマウスとの差。
		Vector3 vPullingOrigin2Mouse = posOriginal - transform.position;//返り値は原点からマウスポインダー位置までのベクトル
		//めり込まないようにY=0指定。
		vPullingOrigin2Mouse.y = 0;
		// The launch vector is read before the scale reset, from how far the body was drawn back.
		piggyBody.transform.localScale = scaleOriginal;
		//顔位置リセット
		piggyFace.transform.localPosition = Vector3.zero;
		// A launch happens only if the last pull frame left the sling form, meaning the pull was
		// over 0.5. A shorter pull leaves the cube form and the body snaps back instead.
		if(!IsCubeForm()){
			rigidBody.AddForce(vPullingOrigin2Mouse * seedPower, ForceMode.Impulse);
			SetTail ();
			// The coroutine is started by name and receives true.
			StartCoroutine("DelayedMoveFlagSet", true);
		} else {
			transform.position = posOriginal;
		}

		resetPiggyParts();
	}
	
	//Rigidbody取得後数フレーム間待ってからisMovingを動かす
	private IEnumerator DelayedMoveFlagSet(bool flag){
		// Waits one physics step before isMoving is changed.
		yield return new WaitForFixedUpdate();
		isMoving = flag;
	}
	
	//ピギー構成物を解除
	private void resetPiggyParts(){
		piggyFace.transform.localPosition = Vector3.zero;
		piggyBody.transform.localPosition = Vector3.zero;
		sphereBody.transform.localPosition = Vector3.zero;
		sphereBody.transform.localScale = sphereScaleOriginal;
	}

	//ピギー形態操作
	private void TransformPiggy(string command){
		// Any unlisted command changes nothing. SLING also narrows the sphere to 75% width, which
		// resetPiggyParts undoes.
		switch (command) {
		case "SPHERE":
			piggyBody.SetActive (false);
			sphereBody.SetActive (true);
			break;
		case "ALL":
			piggyBody.SetActive (true);
			sphereBody.SetActive (true);
			break;
		case "CUBE":
			piggyBody.SetActive (true);
			sphereBody.SetActive (false);
			break;
		case "SLING":
			piggyBody.SetActive (true);
			sphereBody.SetActive (true);
			sphereBody.transform.localScale = new Vector3(sphereScaleOriginal.x * 0.75f, sphereScaleOriginal.y, sphereScaleOriginal.z);
			break;
		default:
			break;
		}
	}
	
	//ピギーの姿かどうか
	private bool IsCubeForm(){
		// With both parts active, as in the sling form, neither check holds, so FixedUpdate still
		// switches form once speed decides.
		return piggyBody.activeSelf && !sphereBody.activeSelf;
	}

	//球体がメインフォームかどうか
	private bool IsSphereForm(){
		return !piggyBody.activeSelf && sphereBody.activeSelf;
	}
}
