/*
 * Moves the object back and forth in the XZ plane between its start position and a point offset by
 * movePoint, at mSpeed units per second, facing its local right along the path. Start works out
 * the direction and per-axis speeds once, and Update steps the object each frame and reverses
 * isGoing near either end.
 */
using UnityEngine;

public class Absorber : MonoBehaviour {
	
	public Vector2 movePoint = new Vector2(0, 0);
	public float mSpeed = 0.1f;
	
	private Vector3 originPosition;
	private Vector3 destPosition;

	private float deltaX;
	private float deltaZ;
	
	private bool isGoing;
	private bool isMobile;
	
	void Start() {
		// destination 설정
		originPosition = transform.position;
		// movePoint.y drives the z axis, and the destination's height is fixed at 0.
		destPosition = new Vector3(originPosition.x + movePoint.x, 0, originPosition.z + movePoint.y);
		
		float tmpX = destPosition.x - transform.position.x;
		float tmpZ = destPosition.z - transform.position.z;
		
		isGoing = true;
		
		// 이동 방향 및 각도
		Vector3 dirXZ = new Vector3(tmpX, 0, tmpZ);
		// Example: movePoint (3,4) normalizes to (0.6, 0, 0.8), so an mSpeed of 0.1 gives 0.06 and
		// 0.08 units per second.
		dirXZ.Normalize();
		// A zero movePoint normalizes to a zero vector, and the object then stays still.
		isMobile = dirXZ.sqrMagnitude > 0.01f;
		transform.right = dirXZ;
				
		// 이동에 필요한 속도 계산치 값 저장
		deltaX = dirXZ.x * mSpeed;
		deltaZ = dirXZ.z * mSpeed;
	}
	
	void Update()
	{	
		
		if(isMobile == false)
			return;

		// 현재 포지션 갱신
		Vector3 tmpPos = transform.position;
		
		if(isGoing) {
			tmpPos.x += deltaX*Time.deltaTime;
			tmpPos.z += deltaZ*Time.deltaTime;
		}
		else {
			tmpPos.x += -deltaX*Time.deltaTime;
			tmpPos.z += -deltaZ*Time.deltaTime;
		}
		
		
		// 목적지 도착시 반대로 역운동 체크
		if(Vector3.Distance(tmpPos, destPosition) < MementoConstants.ARRIVAL_CHECK_VALUE && isGoing)
		{
			isGoing = false;
		}
		else if(Vector3.Distance(tmpPos, originPosition) < MementoConstants.ARRIVAL_CHECK_VALUE && isGoing == false)
		{
			isGoing = true;
		}
		
		transform.position = tmpPos;
	}
	
}
