/*
 * Runs a slingshot game piece. Each frame, Update reads a mouse drag on the piece to stretch it
 * and then launch it with an impulse. FixedUpdate turns the piece along its velocity, slows it at
 * low speed, and switches it between a sphere form while moving and a cube form once it settles;
 * on settling it reports a miss, or a bonus result on a bonus stage. Trigger and collision
 * callbacks send contacts to effects such as warping, redirecting, recoloring, magnifying and a
 * hold-bar spin, several of them as coroutines. These share two flags: triggerStop locks out
 * further effects while one runs, and effectStop makes a running coroutine abandon its animation.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using UnityEngine.EventSystems;
using System.Collections;
using System;
using System.Collections.Generic;

public class Piggy : MonoBehaviour {

// プロパティとして動的に色を設定する
	public MementoConstants.MEMENTO_COLORS piggyColor;

// プレハブの指定
	public GameObject pTail;

// ピギーの子供を指定
	private GameObject piggyFace;
	private GameObject piggyBody;
	private GameObject piggyBody2;
	private GameObject sphereBody;
	private GameObject piggyTail;
	private GameObject guideImage;

	private SceneManager sceneManager;
	private TextManager textManager;
	private SoundManager soundManager;
	private BonusStageManager bsManager;
	private Rigidbody rigidBody;
	private BoxCollider boxColl;
	private SphereCollider sColl;
	private LayerMask maskFloor;

	/// <summary>
	/// isPulling is true from a press on the box collider until release or until the cursor leaves
	/// the floor. isMoving is set one physics step after launch and cleared when the piece settles.
	/// isStop() is true only when both are false.
	/// </summary>
	private bool isPulling;
	private bool isMoving;
	private bool isBig;
	/// <summary>
	/// triggerStop is set when an effect starts. While it is set, OnTriggerEnter skips the effect
	/// tags (Exit and Absorber are still handled), and only leaving an effect or absorber trigger
	/// clears it.
	/// </summary>
	private bool triggerStop;
	/// <summary>
	/// effectStop is raised by AbsorberIn for a small piece; each running effect coroutine checks
	/// it every frame, breaks off, and then clears it.
	/// </summary>
	private bool effectStop;
	/// <summary>
	/// posOriginal is shared: it holds the pull start point and the start point of every effect
	/// lerp, and whichever of these begins last overwrites it.
	/// </summary>
	private Vector3 posOriginal;
	/// <summary>
	/// scaleOriginal is captured from piggyBody's local scale in pullBegin, and it is also written
	/// back onto this object's own scale when leaving an absorber or when a warp is aborted.
	/// </summary>
	private Vector3 scaleOriginal;
	private Vector3 scaleOriginal4Warp;
	/// <summary>
	/// velocityOriginal is saved on entry to each effect, but only WarpOutRoutine puts it back on
	/// the body.
	/// </summary>
	private Vector3 velocityOriginal;
	private Vector3 bodyScaleOriginal;
	private Vector3 sphereScaleOriginal;
	private Color colorBody;

	/// <summary>
	/// currentStayCollider is the trigger last dispatched. OnTriggerStay re-runs OnTriggerEnter for
	/// any other overlapped trigger, so an effect blocked by triggerStop fires once the lock
	/// clears.
	/// </summary>
	private Collider currentStayCollider;
	/// <summary>
	/// listStayCollider holds every trigger currently overlapped, with no duplicates; it is scored
	/// by the bonus manager when the piece settles.
	/// </summary>
	private List<Collider> listStayCollider;

// 引っ張る限界値の指定
	public float maxMagnitude = 3f;
// 飛ばす力の指定
	public float seedPower = 10f;

	/// <summary>
	/// time4SlingSound is the real time of the last drag click; it uses unscaled time so the clicks
	/// keep going when time scale changes.
	/// </summary>
	private float time4SlingSound;

// ここからMonobehaviour
	void Awake () {
		// Each lookup expects the named child to exist; if it doesn't, Find returns null and
		// .gameObject throws.
		piggyFace = transform.Find("PiggyFace").gameObject;
		piggyBody = transform.Find("PiggyBody").gameObject;
		piggyBody2 = transform.Find("PiggyBody2").gameObject;
		sphereBody = transform.Find("SphereBody").gameObject;
		guideImage = transform.Find("GuideImage").gameObject;
		sceneManager = GameObject.Find("SceneManager").GetComponent<SceneManager>();
		textManager = GameObject.Find("TextManager").GetComponent<TextManager>();
		soundManager = GameObject.Find("SoundManager").GetComponent<SoundManager>();
		rigidBody = GetComponent<Rigidbody>();
		boxColl = GetComponent<BoxCollider>();
		sColl = GetComponent<SphereCollider>();

		maskFloor = LayerMask.GetMask("Floor");

		// The inspector enum is converted here so that Start can paint all bodies with it.
		colorBody = MementoConstants.GetMementoColor(piggyColor);

		currentStayCollider = null;
		listStayCollider = new List<Collider>();
	}

	void Start () {
		// The bonus manager is looked up only on bonus stages, and FixedUpdate uses it only there.
		if(sceneManager.IsBonusStage()){
			bsManager = GameObject.Find("BonusStageManager").GetComponent<BonusStageManager>();
		}
		piggyTail = null;
		isPulling = false;
		isMoving = false;
		isBig = false;
		triggerStop = false;
		effectStop = false;
		// These scales are captured before any sling deformation, so pulling and resetPiggyParts
		// can restore the undeformed sizes.
		bodyScaleOriginal = piggyBody.transform.localScale;
		sphereScaleOriginal = sphereBody.transform.localScale;
		SetColor(colorBody);

		boxColl.enabled = true;
	}

	void FixedUpdate(){
		// Squared speed avoids a square root. The 0.3 threshold is a speed of about 0.55 and the 5
		// threshold about 2.24.
		float magnitudeSquared = rigidBody.velocity.sqrMagnitude;
		// A velocity of exactly zero, as right after Stop(), skips everything here, including the
		// cube switch and the result report.
		if(magnitudeSquared <= 0){
			return;
		}
		if(magnitudeSquared > 0.3f){
			Quaternion rotation = Quaternion.LookRotation(rigidBody.velocity);
			rigidBody.MoveRotation(rotation);
			// decelerate at low speed
			if(magnitudeSquared < 5f){
				Vector3 accelerateVector = rigidBody.velocity;
				// Below a speed of about 2.24 the velocity shrinks 5% each physics step; for
				// example, speed 2 becomes 1.9 and then 1.805.
				accelerateVector *= 0.95f;
				rigidBody.velocity = accelerateVector;
			}

			if(!IsSphereForm()){
				TransformPiggy("SPHERE");
			}
			isMoving = true;
		}else if(!IsCubeForm()){
			TransformPiggy("CUBE");
			rigidBody.isKinematic = true;
			rigidBody.isKinematic = false;
			isMoving = false;

			// On a normal stage, settling without reaching the exit counts as a miss with a
			// localized message; on a bonus stage, the overlapped triggers are scored instead.
			if(!sceneManager.IsBonusStage()){
				sceneManager.MissProcess(textManager.GetString("TXT_SMENU_POWER"));
			}else{
				bsManager.BonusResultProcess(bsManager.CheckBonusProcess(listStayCollider));
			}
		}
	}

	void Update () {
		SlingProcedure();
	}

	public void SetMementoColor(MementoConstants.MEMENTO_COLORS m_color){
		Color _color = MementoConstants.GetMementoColor(m_color);
		piggyColor = m_color;
		SetColor(_color);
	}

	public void SetColor(Color _color) {
		// TRICK
		// 各コンポーネントの"Color"メッセージはInactiveなgameObjectでは動作しない。
		// それ以外の場合で、当該bodyのgameObjectがいったんアクティブでなければ
		// "Color"メッセージが動作しない場合があるため、存在は前提に
		// 1回トランスフォームさせてからInactiveに戻す処理を行う。
		bool bodyActive=piggyBody.activeSelf;
		bool body2Active=piggyBody2.activeSelf;
		bool sphereActive=sphereBody.activeSelf;
		piggyBody.SetActive(true);
		piggyBody2.SetActive(true);
		sphereBody.SetActive(true);
		piggyBody.SendMessage("SetColor", _color);
		piggyBody2.SendMessage("SetColor", _color);
		sphereBody.SendMessage("SetColor", _color);
		piggyBody.SetActive(bodyActive);
		piggyBody2.SetActive(body2Active);
		sphereBody.SetActive(sphereActive);

		// The tail is sent the piggyColor enum, not _color, so a direct SetColor call leaves the
		// tail on the enum last set.
		if(piggyTail!=null){
			piggyTail.SendMessage("SetMementoColor", piggyColor);
		}
		colorBody = _color;
	}

	public bool isStop(){
		// False while the player is dragging or while the piece is in flight.
		return !(isPulling || isMoving);
	}

	public void Stop(){
		rigidBody.velocity = Vector3.zero;
	}

	private void SetTail(){
		// A fresh tail is made for each launch. Its Awake runs during Instantiate, so its original
		// width is recorded before Magnify widens it.
		piggyTail = Instantiate(pTail);
		piggyTail.transform.parent = transform;
		piggyTail.transform.localPosition = Vector3.zero;
		
		piggyTail.SendMessage("SetMementoColor", piggyColor);
		if(isBig){
			piggyTail.SendMessage("Magnify");
		}
	}

	private void ResetTail(){
		if(piggyTail==null){
			return;
		}
		// Destroy takes effect at the end of the frame, but the reference is cleared at once so
		// later checks see no tail.
		Destroy(piggyTail);
		piggyTail = null;
	}

	void OnCollisionEnter(Collision coll){
		// Collisions are ignored while paused; trigger overlaps, by contrast, are still recorded.
		if(sceneManager.isPaused()){
			return;
		}
		if(coll.collider.tag=="MovingEnemy"){
			// Hitting a moving enemy halts the piece and ends the attempt with a crush message.
			Stop();
			sceneManager.MissProcess(textManager.GetString("TXT_SMENU_CRUSH"));
		}else if(coll.collider.tag=="BoundBar"){
			soundManager.PlayMementoSound(MementoConstants.SOUND_BOUND_BAR);
			// Bound bars get the bounce sound and are also marked through their SetChecker
			// message.
			coll.collider.gameObject.SendMessage("SetChecker", true);
		}else if(coll.collider.tag=="Wall" || coll.collider.tag=="Untagged"){
			soundManager.PlayMementoSound(MementoConstants.SOUND_BOUND_BAR);
		}else if(coll.collider.tag=="BonusMinpy"){
			soundManager.PlayMementoSound(MementoConstants.SOUND_BOUND_BAR);
		}
	}

	void OnTriggerEnter(Collider coll){
		// The overlap list is kept up to date even while paused, so the bonus check sees every
		// trigger the piece sits in.
		if(!listStayCollider.Contains(coll)){
			listStayCollider.Add(coll);
		}
		if(sceneManager.isPaused()){
			return;
		}else if(coll.tag == "Exit" && !sceneManager.IsBonusStage()){
			// 通常の出口
			sceneManager.ProcessClearConditions();
		}else if(coll.tag == "Absorber"){
			triggerStop = true;
			currentStayCollider = coll;
			AbsorberIn(coll);
		}

		if(triggerStop){
			return;
		}

		// Only colliders that reach this point become currentStayCollider, which keeps
		// OnTriggerStay from dispatching them again every frame.
		currentStayCollider = coll;

		if(coll.tag == "WarpZone") {
			triggerStop = true;
			coll.gameObject.SendMessage("SetChecker", true);
			StartCoroutine("WarpIn", coll.gameObject);
		}else if(coll.tag == "ArrowBar") {
			soundManager.PlayMementoSound(MementoConstants.SOUND_ARROW_BAR);
			// The speed is kept and only the direction changes; for example, speed 4 hitting a bar
			// whose right axis points east leaves at 4 eastward.
			float saveForce = rigidBody.velocity.magnitude;
			coll.gameObject.SendMessage("SetChecker",true);
			rigidBody.velocity = coll.transform.right * saveForce;
		}else if(coll.tag == "ColorChanger") {
			triggerStop = true;
			coll.gameObject.SendMessage("SetChecker", true);
			StartCoroutine("ColorChangerIn", coll);
		}else if(coll.tag == "Magnify" && !isBig) {
			triggerStop = true;
			coll.gameObject.SendMessage("SetChecker", true);
			MagnifyIn(coll);
		}else if(coll.tag == "HoldBar") {
			triggerStop = true;
			coll.gameObject.SendMessage("SetChecker", true);
			StartCoroutine("HoldBarIn", coll);
		}
	}

	void OnTriggerStay(Collider coll){
		if(!listStayCollider.Contains(coll)){
			listStayCollider.Add(coll);
		}
		// An overlap that differs from the last dispatched one is treated as a fresh entry.
		if(currentStayCollider!=coll){
			OnTriggerEnter(coll);
		}
	}

	void OnTriggerExit(Collider coll){
		if(listStayCollider.Contains(coll)){
			listStayCollider.Remove(coll);
		}
		// Leaving an effect trigger releases the lock so the next effect can start.
		if(   coll.tag == "WarpZone" || coll.tag == "ColorChanger" 
			   || coll.tag == "Magnify" || coll.tag == "HoldBar"){
			triggerStop = false;
		}else if(coll.tag == "Absorber"){
			// Leaving an absorber undoes the big state, shrinking the piece and the tail width.
			transform.localScale = scaleOriginal;
			if(piggyTail != null){
				piggyTail.SendMessage("RestoreWidth");
			}
			isBig = false;
			triggerStop = false;
		}
		// Clearing this on every exit lets any remaining overlap be dispatched again through
		// OnTriggerStay.
		currentStayCollider = null;
	}
// ここまでMonobehaviour

	private void AbsorberIn(Collider coll){
		soundManager.PlayMementoSound(MementoConstants.SOUND_PIGGY_ABSORB);
		// A big piece passes through an absorber with only the sound; a small one is halted, any
		// running effect coroutine is told to abort, and a miss is reported.
		if(!isBig){
			Stop();
			effectStop = true;
			sceneManager.MissProcess(textManager.GetString("TXT_SMENU_ABSORB"));
		}
	}

	private void MagnifyIn(Collider target_coll){
		GameObject target_obj = target_coll.gameObject;
		target_coll.enabled = false;
		float saveForce = rigidBody.velocity.magnitude;
		transform.position = target_obj.transform.position;
		// Only x and z are scaled, so the piece widens on the floor plane while its height stays
		// the same.
		transform.localScale = new Vector3(transform.localScale.x * MementoConstants.MAGNIFY_RATE, 
										   transform.localScale.y, 
										   transform.localScale.z * MementoConstants.MAGNIFY_RATE);
		if(piggyTail!=null){
			piggyTail.SendMessage("Magnify");
		}
		isBig = true;
		soundManager.PlayMementoSound(MementoConstants.SOUND_MAGNIFY_BAR);
		// The speed is kept and the direction becomes the magnifier's forward axis.
		rigidBody.velocity = target_coll.transform.forward * saveForce;
		target_coll.enabled = true;
	}

	private IEnumerator HoldBarIn(Collider target_coll){
		
		effectStop = false;
		GameObject target_obj = target_coll.gameObject;
		target_coll.enabled = false;

		// move to needle
		posOriginal = transform.position;
		float magnitude = rigidBody.velocity.magnitude;
		velocityOriginal = rigidBody.velocity;
		rigidBody.velocity = Vector3.zero;
		float delta_seed = MementoConstants.DELTA4HOLDBAR;
		// Lerp clamps t at 1, so with a delta of 0.1 the piece lands on the bar at i = 10 and the
		// loop then ends because the distance is about 0.
		for(int i = 1; Vector3.Distance(target_obj.transform.position, transform.position) > 0.01f; i++){
			if(effectStop){
				break;
			}
			transform.position = Vector3.Lerp(posOriginal, target_obj.transform.position, delta_seed * i);
			yield return null;
		}

		// character transform
		TransformPiggy("CUBE");
		transform.forward = target_coll.transform.forward;

		// rotate
		float angle = 0f;
		float previousAngle = 0f;
		while(angle <= 360f){
			if(effectStop){
				break;
			}
			// The angle grows at HOLD_NEEDLE_SPEED degrees per second; a click plays each time it
			// has advanced more than 30 degrees since the last click, and the spin ends just past
			// 360.
			angle += MementoConstants.HOLD_NEEDLE_SPEED * Time.deltaTime;
			if(angle - previousAngle > 30){
				soundManager.PlayButtonSound3();
				previousAngle = angle;
			}
			target_coll.gameObject.SendMessage("SetNeedleAngle", angle);
			yield return null;
		}
		// On abort, the bar collider stays disabled and no velocity is restored; only a full spin
		// launches the piece along the bar's forward axis at its entry speed.
		if(effectStop){
			effectStop = false;
		}else{
			target_coll.gameObject.SendMessage("SetNeedleAngle", 0f);
			rigidBody.velocity = target_coll.transform.forward * magnitude;
			target_coll.enabled = true;
		}
	}

	private IEnumerator ColorChangerIn(Collider target_coll){
	
		effectStop = false;
		GameObject target_obj = target_coll.gameObject;
		target_coll.enabled = false;
		posOriginal = transform.position;
		float magnitude = rigidBody.velocity.magnitude;
		velocityOriginal = rigidBody.velocity;
		rigidBody.velocity = Vector3.zero;

		// move to the translator
		float delta_seed = MementoConstants.DELTA4COLOR_CHANGE;
		// This uses the same clamped lerp approach as HoldBarIn, with its own step size.
		for(int i = 1; Vector3.Distance(target_obj.transform.position, transform.position) > 0.01f; i++){
			if(effectStop){
				break;
			}
			transform.position = Vector3.Lerp(posOriginal, target_obj.transform.position, delta_seed * i);
			yield return null;
		}
		if(effectStop){
			effectStop = false;
		}else{
			ColorChanger _changer = target_coll.GetComponent<ColorChanger>();
			SetMementoColor(_changer.GetMementoColor());
			// Resetting the tail anchor stops the sprite tail from filling the jump to the changer
			// with pieces.
			piggyTail.SendMessage("UpdateLastPoint");
			soundManager.PlayMementoSound(MementoConstants.SOUND_COLOR_CHANGER);
			rigidBody.velocity = target_coll.transform.forward * magnitude;
			target_coll.enabled = true;
		}
	}

	// former of WarpIn
	private IEnumerator WarpIn(GameObject zoneObject){
		effectStop = false;
		WarpZone wzone = zoneObject.GetComponent<WarpZone>();
		WarpZone target = wzone.target.GetComponent<WarpZone>();
		wzone.gameObject.SendMessage("SetColliderActive", false);

		// The tail is destroyed on entry so no trail spans the teleport; WarpOutRoutine creates a
		// new one.
		ResetTail();
		scaleOriginal4Warp = transform.localScale;
		posOriginal = transform.position;
		velocityOriginal = rigidBody.velocity;
		rigidBody.velocity = Vector3.zero;
		soundManager.PlayMementoSound(MementoConstants.SOUND_WARP_IN);

		float delta_seed = MementoConstants.DELTA4WARP_EFFECT;
		// Each frame x and z shrink by delta_seed while y is forced to 1; with a starting x of 1
		// and a delta of 0.05, this takes about 18 frames to reach 0.1.
		for(int i = 1; transform.localScale.x > 0.1f; i++){
			if(effectStop){
				break;
			}
			transform.position = Vector3.Lerp(posOriginal, zoneObject.transform.position, delta_seed * i);
			transform.localScale = new Vector3(Mathf.Max(0, transform.localScale.x - delta_seed),
			                                   1,
			                                   Mathf.Max(0, transform.localScale.z - delta_seed));
			yield return null;
		}
		if(effectStop){
			transform.localScale = scaleOriginal;
			effectStop = false;
		}else{
			
			gameObject.transform.position = target.transform.position;
			wzone.gameObject.SendMessage("SetColliderActive", true);
			// The second half is handed to the scene manager's WarpProcedure coroutine; WarpOut is
			// the public entry that continues it.
			sceneManager.StartCoroutine("WarpProcedure", gameObject);
		}
	}

	// latter of WarpIn
	public void WarpOut(){
		StartCoroutine("WarpOutRoutine");
	}

	private IEnumerator WarpOutRoutine(){
		float delta_seed = MementoConstants.DELTA4WARP_EFFECT;
		// x and z grow by delta_seed each frame until x reaches the pre-warp width; the last step
		// can overshoot, so the exact scale is set afterwards.
		while(transform.localScale.x < scaleOriginal4Warp.x) {
			if(effectStop){
				break;
			}
			transform.localScale = new Vector3(transform.localScale.x + delta_seed, 1, transform.localScale.z + delta_seed);
			yield return null;
		}
		if(effectStop){
			transform.localScale = scaleOriginal;
			effectStop = false;
		}else{
			transform.localScale = scaleOriginal4Warp;
			soundManager.PlayMementoSound(MementoConstants.SOUND_PIGGY_SHOOT);
			// The velocity saved when entering the warp is restored, so the piece leaves the
			// target with its entry speed and direction.
			rigidBody.velocity = velocityOriginal;
			SetTail();
			TransformPiggy("SPHERE");
		}
	}

	private void SlingProcedure() {
		// On the press frame GetMouseButton is also true, so pulling runs in the same frame that
		// pullBegin starts the drag.
		if (!isPulling && Input.GetMouseButtonDown(0)) {
			pullBegin();
		}
		if (isPulling && Input.GetMouseButton(0)) {
			pulling();
		}
		if (isPulling && Input.GetMouseButtonUp(0)) {
			pullRelease();
		}
	}

	private void pullBegin() {
		if(sceneManager.isPaused() || Time.timeScale == 0){
			return;
		}
		Ray r = Camera.main.ScreenPointToRay(Input.mousePosition);
		RaycastHit hit;
		// Collider.Raycast tests only the piece's own box collider, so a drag starts only when the
		// click lands on the piece.
		if (this.boxColl.Raycast(r, out hit, MementoConstants.CAMRAY_LENGTH)) {
			rigidBody.velocity = Vector3.zero;
			sceneManager.UnselectAllBars();
			posOriginal = transform.position;
			scaleOriginal = piggyBody.transform.localScale;
			isPulling = true;
			sColl.enabled = false;
			ResetTail();
			guideImage.SetActive(true);
			// Both colliders are off during the drag; they are turned back on by release or by
			// cancelling.
			boxColl.enabled = false;
		}
	}

	private void pulling() {
		Ray r = Camera.main.ScreenPointToRay(Input.mousePosition);
		RaycastHit hit;
		
		if (Physics.Raycast(r, out hit, MementoConstants.CAMRAY_LENGTH, maskFloor)) {
			Vector3 p = hit.point;
			// Flattening to y = 0 keeps the pull on the floor plane, and deltaPoint points away
			// from the cursor, which is the launch direction.
			p.y = 0;
			Vector3 deltaPoint = posOriginal - p;
			
			float magnitude = deltaPoint.magnitude;
			
			// The pull length is clamped; for example, a drag of 5 units with maxMagnitude 3
			// counts as 3.
			if (magnitude > maxMagnitude) {
				magnitude = maxMagnitude;
			}
			
			// Pulls of 0.5 or less are a dead zone that keeps the cube form, and a release there
			// does not launch.
			if(magnitude > 0.5f){
				if(IsCubeForm()){
					// The first frame past the dead zone resets the timer, so the first click
					// waits a full interval.
					time4SlingSound = Time.realtimeSinceStartup;
				}
				// ドラッグ音の処理
				if(Time.realtimeSinceStartup - time4SlingSound > MementoConstants.SLING_SOUND_SPEED / magnitude){
					soundManager.PlayMementoSound(MementoConstants.SOUND_PULL_SLING);
					time4SlingSound = Time.realtimeSinceStartup;
				}
				TransformPiggy("SLING");
				// The stretched body is narrowed to 75% and its length follows the pull, but it
				// never gets shorter than the original.
				piggyBody2.transform.localScale = new Vector3(scaleOriginal.x * 0.75f, 
															  scaleOriginal.y, 
															  Mathf.Max(scaleOriginal.z, magnitude));
			}else{
				resetPiggyParts();
				piggyBody.transform.localScale = bodyScaleOriginal;
				TransformPiggy("CUBE");
			}
			Quaternion rotation = Quaternion.LookRotation(deltaPoint);
			rigidBody.MoveRotation(rotation);
		} else {
			// When the cursor leaves the floor, the pull is cancelled and the piece, its shape and
			// its colliders are restored.
			isPulling = false;
			transform.position = posOriginal;
			piggyBody.transform.localScale = scaleOriginal;
			TransformPiggy("CUBE");
			guideImage.SetActive(false);
			resetPiggyParts();
			boxColl.enabled = true;
			sColl.enabled = true;
		}
	}

	private void pullRelease() {
		Ray r = Camera.main.ScreenPointToRay(Input.mousePosition);
		RaycastHit hit;
		// If the release ray misses the floor, nothing here runs.
		if (Physics.Raycast(r, out hit, MementoConstants.CAMRAY_LENGTH, maskFloor)) {

			Vector3 p = hit.point;
			p.y = 0;
			Vector3 deltaPoint = posOriginal - p;
			
			float magnitude = deltaPoint.magnitude;
			
			if (magnitude > maxMagnitude) {
				magnitude = maxMagnitude;
			}
			
			// The impulse is the direction times the clamped length times seedPower; for example,
			// length 3 with seedPower 10 gives an impulse of 30.
			Vector3 movePower = deltaPoint.normalized * magnitude;

			isPulling = false;
			guideImage.SetActive(false);
			sColl.enabled = true;
			piggyBody2.transform.localScale = scaleOriginal;
			// face shrink care when shrink is withdrawn
			piggyFace.transform.localPosition = Vector3.zero;
			
			// Cube form at release means the pull ended inside the dead zone, so the piece goes
			// back to its start point instead of launching.
			if (!IsCubeForm()) {
				soundManager.PlayMementoSound(MementoConstants.SOUND_PIGGY_SHOOT);
				rigidBody.AddForce(movePower * seedPower, ForceMode.Impulse);
				SetTail();
				// set flag after suspend move process one frame
				StartCoroutine("DelayedMoveFlagSet",true);
			}else{
				// return to start point
				transform.position = posOriginal;
				boxColl.enabled = true;
			}
			resetPiggyParts();
		}
	}

	/// <summary>
	/// isMoving is written only after the next physics step, so the launch impulse has time to take
	/// effect first.
	/// </summary>
	private IEnumerator DelayedMoveFlagSet(bool flag){
		yield return new WaitForFixedUpdate();
		isMoving = flag;
	}

	private void resetPiggyParts(){
		piggyFace.transform.localPosition = Vector3.zero;
		piggyBody.transform.localPosition = Vector3.zero;
		sphereBody.transform.localPosition = Vector3.zero;
		sphereBody.transform.localScale = sphereScaleOriginal;
	}

	/// <summary>
	/// Each form is a fixed combination of active child bodies; unknown commands change nothing.
	/// </summary>
	private void TransformPiggy(string command){
		switch(command) {
			case "SPHERE":
				piggyBody.SetActive(false);
				piggyBody2.SetActive(false);
				sphereBody.SetActive(true);
				break;
			case "ALL":
				piggyBody.SetActive(true);
				piggyBody2.SetActive(false);
				sphereBody.SetActive(true);
				break;
			case "CUBE":
				piggyBody.SetActive(true);
				piggyBody2.SetActive(false);
				sphereBody.SetActive(false);
				break;
			case "SLING":
				piggyBody.SetActive(false);
		        piggyBody2.SetActive(true);
				sphereBody.SetActive(true);
				sphereBody.transform.localScale = new Vector3(sphereScaleOriginal.x * 0.75f, 
															  sphereScaleOriginal.y, 
															  sphereScaleOriginal.z * 0.75f);
				break;
			default:
				break;
		}
	}

	/// <summary>
	/// Only the exact combinations count, so the SLING and ALL forms match neither check.
	/// </summary>
	private bool IsCubeForm(){
		return piggyBody.activeSelf && !sphereBody.activeSelf && !piggyBody2.activeSelf;
	}

	private bool IsSphereForm(){
		return !piggyBody.activeSelf && sphereBody.activeSelf && !piggyBody2.activeSelf;
	}
}
