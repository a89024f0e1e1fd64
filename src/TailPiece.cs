using UnityEngine;
using System.Collections;

public class TailPiece : MonoBehaviour {

	/// Use this for initialization
	void Start () {
		StartCoroutine("DestroySelf");
	}

	IEnumerator DestroySelf() {
		// however much time required
		yield return new WaitForSeconds(MementoConstants.PIGGY_TAIL_REMAIN_TIME);
		// Each tail piece removes itself after a fixed delay, keeping the trail short.
		Object.Destroy(gameObject);
	}
}
