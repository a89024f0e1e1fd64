/*
 * Draws the piece's tail. For RED it uses a tinted trail renderer; for other colors it drops
 * sprite pieces at fixed spacing along the parent's path, with the sprite, size and spacing chosen
 * per color.
 */
using UnityEngine;

public class PiggyTail2 : MonoBehaviour {

	public GameObject pfTailPiece;
	public Sprite sprTail1;
	public Sprite sprTail2;
	public Sprite sprTail3;
	public Sprite sprTail4;
	public Sprite sprTail5;
	public Sprite sprTail6;

// 透明な(色が赤の)ときは通常のしっぽ状のトレイルを表示する	
	private TrailRenderer piggyTrailTail;
	private float widthOriginal;

// 現在表示すべきしっぽの画像
	private Sprite currentTail;

	/// <summary>
	/// lastPoint is where the most recent sprite piece was placed; it starts at the parent's
	/// position.
	/// </summary>
	private Vector3 lastPoint;

// 大きさだけは画像ごとに指定できる
	public float tailSize1 = 1f;
	public float distanceTail1 = 1f;
	public float tailSize2 = 1f;
	public float distanceTail2 = 1f;
	public float tailSize3 = 1f;
	public float distanceTail3 = 1f;
	public float tailSize4 = 1f;
	public float distanceTail4 = 1f;
	public float tailSize5 = 1f;
	public float distanceTail5 = 1f;
	public float tailSize6 = 1f;
	public float distanceTail6 = 1f;

	private float currentTailDistance = 1;
	private float currentSize = 1;
	private MementoConstants.MEMENTO_COLORS mColor = MementoConstants.MEMENTO_COLORS.RED;	

// Monobehaviour処理
	void Awake () {
		piggyTrailTail = GetComponent<TrailRenderer>();
		widthOriginal = piggyTrailTail.startWidth;
	}

	void Start () {
		lastPoint = this.transform.parent.position;
	}

	void Update () {
		if(currentTail == null){
			return;
		}

		Vector3 currentPoint = this.transform.parent.position;
		Quaternion currentRotation = this.transform.parent.rotation;

		// Every full spacing travelled adds one piece; for example, with a spacing of 1 and a move
		// of 2.5, pieces land at 1 and 2 and the remaining 0.5 carries over.
		while(Vector3.Distance(currentPoint, lastPoint) > currentTailDistance ) {
			CalculateLastPoint();
			GameObject piece = Instantiate(pfTailPiece, lastPoint, currentRotation);

			// The first sprite is scaled only along x, while the others are scaled uniformly.
			if(currentTail == sprTail1){
				piece.transform.localScale = new Vector3(currentSize, 1 ,1 );
			}else{
				piece.transform.localScale = new Vector3(currentSize, currentSize, currentSize);
			}
			SpriteRenderer spRender = piece.transform.Find("Sprite").GetComponent<SpriteRenderer>();
			spRender.sprite = currentTail;
		}
	}

// ここまでMonobehaviour

	private void SetColor(Color _color) {
		piggyTrailTail.material.color = _color;
	}

	private void CalculateLastPoint() {
		// The anchor steps one spacing toward the parent, so pieces follow the path in a straight
		// line between frames.
		Vector3 p = this.transform.parent.position;
		Vector3 delta = p - lastPoint;
		delta.Normalize();

		lastPoint = lastPoint + delta * currentTailDistance;
	}

	public void UpdateLastPoint() {
		lastPoint = this.transform.parent.position;
	}

	// モード変更メソッド
	public void SetMementoColor(MementoConstants.MEMENTO_COLORS _mcolor){
		mColor = _mcolor;
		// RED turns the trail on and turns sprite pieces off by clearing currentTail; any other
		// color does the reverse.
		if(_mcolor == MementoConstants.MEMENTO_COLORS.RED){
			SetColor(MementoConstants.GetMementoColor(_mcolor));
			piggyTrailTail.enabled = true;
			currentTail = null;
		}else{
			piggyTrailTail.enabled = false;
			mapColor2Tail();
		}
	}

	public void Magnify() {
		piggyTrailTail.startWidth *= MementoConstants.MAGNIFY_RATE;
	}

	public void RestoreWidth() {
		piggyTrailTail.startWidth = widthOriginal;
	}

	/// <summary>
	/// Each listed color picks its sprite, size and spacing from the inspector fields; any other
	/// color clears the sprite so Update draws nothing.
	/// </summary>
	private bool mapColor2Tail() {
		if(mColor == MementoConstants.MEMENTO_COLORS.ORANGE){
			currentTail = sprTail1;
			currentSize = tailSize1;
			currentTailDistance = distanceTail1;
			return true;
		}else if(mColor == MementoConstants.MEMENTO_COLORS.YELLOW){
			currentTail = sprTail2;
			currentSize = tailSize2;
			currentTailDistance = distanceTail2;
			return true;
		}else if(mColor == MementoConstants.MEMENTO_COLORS.GREEN){
			currentTail = sprTail3;
			currentSize = tailSize3;
			currentTailDistance = distanceTail3;
			return true;
		}else if(mColor == MementoConstants.MEMENTO_COLORS.BLUE){
			currentTail = sprTail4;
			currentSize = tailSize4;
			currentTailDistance = distanceTail4;
			return true;
		}else if(mColor == MementoConstants.MEMENTO_COLORS.PURPLE){
			currentTail = sprTail5;
			currentSize = tailSize5;
			currentTailDistance = distanceTail5;
			return true;
		}else if(mColor == MementoConstants.MEMENTO_COLORS.GRAY){
			currentTail = sprTail6;
			currentSize = tailSize6;
			currentTailDistance = distanceTail6;
			return true;
		}else{
			currentTail = null;
			return false;
		}
	}

}
