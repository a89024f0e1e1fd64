/*
 * Keeps a bar's "Checker" child and its collider so other code can show the checker or switch
 * collision on and off.
 */
using UnityEngine;

public class BarCommon : MonoBehaviour {
	
    GameObject mChecker;
    Collider mColl;

	void Awake()
	{
		mChecker = transform.Find("Checker").gameObject;
		
        // Bars tagged BoundBar, ArrowBar or Absorber use a box collider, and every other tag uses
        // a sphere collider.
        switch (gameObject.tag)
        {
            case "BoundBar":
		    case "ArrowBar":
		    case "Absorber":
                mColl = GetComponent<BoxCollider>();
                break;
            default:
                mColl = GetComponent<SphereCollider>();
                break;
        }
	}
	
	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}
	
	public void SetChecker(bool flag)
	{
		mChecker.SetActive(flag);
	}
    
    public void SetColliderActive(bool flag)
    {
        if(mColl != null)
        {
            mColl.enabled = flag;
        }
    }
	
}
