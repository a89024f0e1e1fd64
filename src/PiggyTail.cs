/*
 * Wraps a trail renderer so it can be tinted from a color enum, widened for a big piece, and
 * restored to its original width.
 */
using UnityEngine;

public class PiggyTail : MonoBehaviour {

// 内部変数
	private TrailRenderer piggyTail;
	private float widthOriginal;

	void Awake () {
		piggyTail = GetComponent<TrailRenderer>();
		widthOriginal = piggyTail.startWidth;
	}

	private void SetColor(Color _color) {
		piggyTail.material.color = _color;
	}

	// モード変更メソッド
	public void SetMementoColor(MementoConstants.MEMENTO_COLORS mcolor){
		SetColor(MementoConstants.GetMementoColor(mcolor));
	}

	public void Magnify() {
		piggyTail.startWidth *= MementoConstants.MAGNIFY_RATE;
	}

	public void RestoreWidth() {
		piggyTail.startWidth = widthOriginal;
	}

	/// <summary>
	/// This method has an empty body, so it accepts the message sent by a color changer and does
	/// nothing.
	/// </summary>
	public void UpdateLastPoint() {
	}

}
