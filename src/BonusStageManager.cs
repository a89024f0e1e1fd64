/*
 * Runs the bonus stage. Awake sets the piggy remains for the bonus and scatters bonusMinpyCount
 * copies of a prefab at random spots, and one second later their drag is raised. CheckBonusProcess
 * scores a shot by which exit ring was touched. BonusResultProcess then pauses play, adds the
 * cookies, saves and drops the result panel.
 */
using UnityEngine;
using System.Collections.Generic;

public class BonusStageManager : MonoBehaviour {

	static public int gainCookie = 0;
    public GameObject pfBonusMinpy;



	PlayerManager playerManager;
    SoundManager soundManager;
    SceneManager sceneManager;
    DropdownPanel mDropdown;
	Exit mExit;
	
	GameObject[] bonusMinpies;
    public int bonusMinpyCount = 5;
    public Vector2 minpyOrigin = new Vector2(0.0f, 0.0f);
    public Vector2 minpySize = new Vector2(5.0f, 5.0f);
    public float minpyDrag = 5.0f;

	void Awake() {
		sceneManager = GameObject.Find("SceneManager").GetComponent<SceneManager>();
		playerManager = GameObject.Find("PlayerManager").GetComponent<PlayerManager>();
        soundManager = GameObject.Find ("SoundManager").GetComponent<SoundManager>();
		mDropdown = GameObject.Find("DropdownPanel").GetComponent<DropdownPanel>();
		mExit = GameObject.Find("Exit").GetComponent<Exit>();
		
        // The array is sized once here, and LocateMinpies and FixMinpiesDrag both index it up to
        // bonusMinpyCount.
        bonusMinpies = new GameObject[bonusMinpyCount];

        
        // 그만큼 뿌링뿌링 을 세팅!
        playerManager.SetFullPiggyRemains4Bonus();
        
        // 보보츠를 로케이션 한다!
        LocateMinpies();
	}

	void LocateMinpies() {

        if(pfBonusMinpy == null)
        {
            Debug.Log("BonusMinpy PF null Error");
            return;
        }

        {
            Vector3 position;
            for(int i=0; i<bonusMinpyCount; i++)
            {
                position = mExit.transform.position;
                // Each spot lies within plus or minus minpySize around minpyOrigin, with the
                // vector's y used for z, at a fixed height of 1. Example: origin (0,0) and size
                // (5,5) put x and z each between -5 and 5.
                position.x = minpyOrigin.x + Random.Range(-minpySize.x, minpySize.x);
                position.y = 1.0f;
                position.z = minpyOrigin.y + Random.Range(-minpySize.y, minpySize.y);
        
                bonusMinpies[i] = Instantiate(pfBonusMinpy, position, Quaternion.identity);
            }
        }

        // Until this delayed call runs, the pieces move with the prefab's own drag.
        Invoke("FixMinpiesDrag", 1.0f);
	}

    void DeleteAllBonusMinpies()
    {
        // Every object tagged BonusMinpy is destroyed, not only those in the array, so relocating
        // does not leave duplicates.
        GameObject[] minpies = GameObject.FindGameObjectsWithTag("BonusMinpy");

        foreach(GameObject obj in minpies)
        {
            if(obj != null)
            {
                DestroyObject(obj);
            }
        }
    }

    void FixMinpiesDrag() {
        // 보너스 뿌링 drag 조절
        {
            Rigidbody body;
            for(int i=0; i<bonusMinpyCount; i++)
            {
                body = bonusMinpies[i].GetComponent<Rigidbody>();
                body.drag = minpyDrag;
            }
        }
    }

	public void RelocateBonusMinpies() {
		// 중복 현상을 제거 하기 위한 루틴 오브젝트 찾아서 파괴
        DeleteAllBonusMinpies();
        // 로케이션 한다
		LocateMinpies();
	}
	
	public void BonusResultProcess(int gain) {
        sceneManager.PausePlayTime();
        sceneManager.StopPiggy();

        // The gain is held in a static field, so it can be read without a reference to this
        // instance.
        gainCookie = gain;
		playerManager.AddCookie(gainCookie);
		playerManager.DecreasePiggyRemains4Bonus();
		playerManager.SaveData();
		
		mDropdown.StartDropdown("bonus_result");
	}
	
	public int CheckBonusProcess(List<Collider> list_coll) {
        // 보너스 스테이지 뿌링 클리어 판정
		int index = mExit.CheckExitCollider(list_coll);
		int gain = 0;
		
		// Index 0 is the smallest exit ring and pays 3, index 1 pays 2 and index 2 pays 1. A
		// result of -1 (no ring touched) or any larger index pays 0 and plays the fail sound.
		switch(index) {
		default:
			gain = 0;
			break;
		case 0:
			gain = 3;
			break;
		case 1:
			gain = 2;
			break;
		case 2:
			gain = 1;
			break;
		}
		
        if(gain > 0)
        {
            soundManager.PlayMementoSound(MementoConstants.SOUND_STAGE_SUCCESS);
        }
        else if(gain <= 0)
        {
            soundManager.PlayMementoSound(MementoConstants.SOUND_STAGE_FAIL);
        }
		
		return gain;
	}
}
