/*
 * Lets the player select a bar by clicking it and then spin it about the vertical axis by
 * dragging. Selecting clears the other bars through the scene manager and starts a coroutine that
 * polls the mouse each frame. The coroutine stops once the selection circle is hidden, either by a
 * second click or by Unselect.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class BarRotate : MonoBehaviour {

	
	Camera mainCamera;
	GameObject rotateCircle;
	SceneManager sceneManager;
	SoundManager soundManager;
	
	bool isRotating;	
		
	Vector3 posOriginal;
	
	float rotationScaler = 0.8f;

    float oldRotation4SE = 0.0f;

	void Awake()
	{
		mainCamera = GameObject.Find("Main Camera").GetComponent<Camera>();
		rotateCircle = transform.Find("RotateCircle").gameObject;
		sceneManager= GameObject.Find("SceneManager").GetComponent<SceneManager>();
		soundManager = GameObject.Find ("SoundManager").GetComponent<SoundManager>();
		
		// This replaces the 0.8 field default, so a drag turns the bar 0.4 degrees per pixel.
		rotationScaler = 0.4f;
	}
	
	// Use this for initialization
	void Start () {
        oldRotation4SE = transform.eulerAngles.y;
	}
	
	public void Unselect()
	{
		rotateCircle.SetActive(false);
	}
	
	void OnMouseDown()
	{
		if(sceneManager.isPaused() == true || isRotating == true || Time.timeScale == 0f)
		{
			return;
		}
		
		if(rotateCircle.activeSelf == true)
		{
			soundManager.PlayMementoSound(MementoConstants.SOUND_BAR_SELECT);
			rotateCircle.SetActive(false);
		}
		else
		{
			soundManager.PlayMementoSound(MementoConstants.SOUND_BAR_SELECT);
			// 다른 바 전부 선택 해제하는 코드
			sceneManager.UnselectAllBars();
			// 자신 활성화
			rotateCircle.SetActive(true);
			
			
			// The routine ends on its own once rotateCircle is deactivated.
			StartCoroutine("rotateRoutine");
		}
	}
	
	
	IEnumerator rotateRoutine()
	{
		while(true)
		{
			if(rotateCircle.activeSelf == false) {
				break;
			}
			
			if(isRotating == false && Input.GetMouseButton(0))
			{
				RotateBegin();
			}
			
			if(isRotating == true && Input.GetMouseButton(0))
			{
				Rotating();
			}
			if(isRotating == true && Input.GetMouseButtonUp(0))
			{
				RotateRelease();
			}
			
			yield return null;
		}
	}
	
	void RotateBegin()
	{	
		posOriginal = Input.mousePosition;
		isRotating = true;
	}
	
	void Rotating()
	{
		if(sceneManager.isPaused() == true || Time.timeScale == 0f)
		{
			return;
		}
		
		Vector3 objScreenPoint = mainCamera.WorldToScreenPoint(transform.position);
		
		Vector3 posCurrent = Input.mousePosition;
		
		float deltaX = posCurrent.x - posOriginal.x;
		float deltaY = posCurrent.y - posOriginal.y;
		
		Vector3 tmpRotation = transform.eulerAngles;
		
		// The larger drag axis wins, and its sign flips with the pointer's side of the bar on
		// screen. Example: dragging 20 pixels right while the pointer is above the bar adds 8
		// degrees, and the same drag below it subtracts 8.
		if(Mathf.Abs(deltaX) >= Mathf.Abs(deltaY)) {
			if(objScreenPoint.y > posCurrent.y) {
				deltaX = -deltaX;
			}
			tmpRotation.y += deltaX * rotationScaler;
		} else {
			if(objScreenPoint.x < posCurrent.x) {
				deltaY = -deltaY;
			}
			tmpRotation.y += deltaY * rotationScaler;
		}
		
		// 임의로 10도 이상 차이 발생시 음성 재생
		if(Mathf.Abs(tmpRotation.y - oldRotation4SE) > 10.0f)
		{
			// The dial sound plays once per 10 degrees turned since it last played, not on every
			// frame.
			soundManager.PlayMementoSound(MementoConstants.SOUND_DIAL_ROTATE);
			// 마지막 재생 상태 기록
			oldRotation4SE = tmpRotation.y;
		}

		transform.eulerAngles = tmpRotation;

		// Resetting the reference each frame makes each delta incremental, measured from the
		// previous frame's pointer.
		posOriginal = posCurrent;
	}
	
	void RotateRelease()
	{
		isRotating = false;
	}
}
