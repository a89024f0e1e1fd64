using UnityEngine;

/// <summary>
/// Player(I) Manager 
/// 
/// 레벨 오픈, 스테이지 오픈, 쿠키 매니저 등 게임 진행이
/// 필요한 정보를 관리하는 매니저입니다.
/// </summary>
public class PlayerManager : MonoBehaviour
{
    /// <summary>
    /// Cookie count is never below zero: AddCookie clamps at zero and DecreaseCookie refuses a
    /// spend that would go negative.
    /// </summary>
    private int mCookie; // 보유하고 있는 쿠키의 개수
    private int piggyRemains = MementoConstants.MAX_PIGGY_COUNT; // 남은 피기
    /// <summary>
    /// Bonus level lives are kept apart from normal lives, do not regenerate, and are not saved.
    /// </summary>
    private int piggyRemains4Bonus = MementoConstants.BONUS_PIGGY_MAX_COUNT; // 보너스레벨에서 남은 피기
    private int mCurrentLevel = 1; // 현재 플레이하고 있는 레벨
    private MementoLevel[] mLevelInfo; // 각 레벨에 대한 정보
    private MementoConstants.MEMENTO_COLORS themeColor = MementoConstants.MEMENTO_COLORS.RED; // 현재 게임패널의 테마 색깔
    private int totalTry; // 총합 시도 회수
    private int totalSuccess; // 총합 성공 회수
    /// <summary>
    /// Zero-based stage index inside the current level; it is used directly as an index into
    /// mStage.
    /// </summary>
    private int mCurrentStageNo; // 게임이 진행될 현재의 스테이지 코드
    private bool firstLevelSelect = true; // 처음 레벨 보여주기
    private bool firstStageSelect = true; // 처음 스테이지 보여주기
    /// <summary>
    /// Start of the current regeneration period. Update counts whole PIGGY_REGEN_SECOND intervals
    /// from here.
    /// </summary>
    private System.DateTime lastFullPiggyTime; // 마지막으로 지금까지 유지한 피기를 다 채운 시간
    private SoundManager soundManager; // 사운드 매니저

    #region Singleton
    public static PlayerManager mPlayerManager = null;
    #endregion

    // ********** Unity Code Zone ********** //
    void Awake()
    {
        #region Singleton
        // The first instance becomes the shared one and survives scene loads. Any later copy is
        // destroyed, but the rest of Awake still runs on it before it goes.
        if (mPlayerManager == null)
        {
            mPlayerManager = this;
            DontDestroyOnLoad(gameObject);
        }
        else
        {
            Destroy(gameObject);
        }
        #endregion


        // Initialize the Level Information
        mLevelInfo = new MementoLevel[MementoConstants.LEVEL_COUNT];
        // Every level gets its own object before anything reads mLevelInfo, so lookups never meet
        // a null entry.
        for (int i = 0; i < mLevelInfo.Length; i++)
        {
            mLevelInfo[i] = new MementoLevel();
        }

        // Initialize the last full time
        lastFullPiggyTime = System.DateTime.Now;

        // Unlock the level 1 (base), 2 (cosmetic)
        mLevelInfo[0].Open();
        // Levels 0 and 1 start open. A saved level string overwrites this only when one exists.
        mLevelInfo[1].Open();

        // Find the Sound Manager
        GameObject target = GameObject.Find("SoundManager");
        // GameObject.Find returns null when no object has that name; the sound flags are then
        // neither loaded nor saved.
        if (target != null)
        {
            soundManager = target.GetComponent<SoundManager>();
        }
        
        // Load Game Data from the prev play
        LoadData();
    }

    /// <summary>
    /// Regenerates lives from elapsed wall-clock time. With a 300 second interval and 650 seconds
    /// elapsed, two lives are added.
    /// </summary>
    void Update()
    {
        double diffSecond = (System.DateTime.Now - lastFullPiggyTime).TotalSeconds;

        // The leftover fraction of an interval is not carried over, because the timestamp below is
        // reset to Now.
        int regenPiggy = (int)(diffSecond / MementoConstants.PIGGY_REGEN_SECOND);

        if (regenPiggy > 0)
        {
            IncreasePiggy(regenPiggy);
            // The timestamp is reset only while lives are still below full. At full it stays old,
            // so DecreasePiggyRemains sets it when the next life is spent.
            if (piggyRemains < MementoConstants.MAX_PIGGY_COUNT)
            {
                lastFullPiggyTime = System.DateTime.Now;
            }
        }
    }

    // ********** 게임을 로드하고 저장하는 메소드 ********** // 
    /**
     * 게임 데이터를 저장하는 메소드
     **/
    public void SaveData()
    {
        // The save format is one character per level or stage. Readers depend on position i
        // matching level i and position j matching stage j.
        string info = string.Empty;
        
        // 세이브 파일의 버전
        PlayerPrefs.SetFloat(MementoConstants.SAVE_VER_KEY, MementoConstants.SAVE_VERSION_ALPHA);
        
        // 쿠키의 개수
        PlayerPrefs.SetInt(MementoConstants.SAVE_COOKIE_KEY, mCookie);

        // 레벨 오픈 상태
        for (int i = 0; i < MementoConstants.LEVEL_COUNT; i++)
        {
            info += mLevelInfo[i].IsOpen() ? "1" : "0";
        }
        PlayerPrefs.SetString(MementoConstants.SAVE_LEVEL_STATUS_KEY, info);

        // 레벨안의 스테이지 오픈 상태
        string index = string.Empty;
        for (int i = 0; i < MementoConstants.LEVEL_COUNT; i++)
        {
            info = string.Empty;
            for (int j = 0; j < MementoConstants.STAGE_COUNT; j++)
            {
                info += mLevelInfo[i].mStage[j].IsOpen() ? "1" : "0";
            }
            index = i.ToString();
            // Stage status is kept under one key per level: the base key followed by the level
            // index.
            PlayerPrefs.SetString(MementoConstants.SAVE_STAGE_STATUS_KEY + index, info);
        }

        // 스테이지별 초코 획득 상태
        for (int i = 0; i < MementoConstants.LEVEL_COUNT; i++)
        {
            info = string.Empty;
            for (int j = 0; j < MementoConstants.STAGE_COUNT; j++)
            {
                // Each stage must have a gain between 0 and 9, so that it takes exactly one
                // character. LoadData reads back only '1' through '3' and treats anything else as
                // 0.
                info += mLevelInfo[i].mStage[j].GetChocoGain().ToString();
            }
            index = i.ToString();
            PlayerPrefs.SetString(MementoConstants.SAVE_STAGE_CHOCOGAIN_KEY + index, info);
        }

        // 보유하고있는 피기 개수
        PlayerPrefs.SetInt(MementoConstants.SAVE_PIGGY_REMAIN_KEY, piggyRemains);

        // 총합 시도 회수
        PlayerPrefs.SetInt(MementoConstants.SAVE_TRY_COUNT_KEY, totalTry);
        // 총합 성공 회수
        PlayerPrefs.SetInt(MementoConstants.SAVE_SUCCESS_COUNT_KEY, totalSuccess);

        // 마지막으로 지금까지 유지한 피기를 다 채운 시간
        PlayerPrefs.SetString(MementoConstants.SAVE_LAST_FULL_TIME, lastFullPiggyTime.ToString(System.Globalization.CultureInfo.InvariantCulture));

        // Sound Manager - Music On/Off
        if (soundManager != null)
        {
            int onoff = 0;
            if (soundManager.IsMusicOn()) onoff = 1;
            
            PlayerPrefs.SetInt(MementoConstants.SAVE_BGM_ONOFF, onoff);
            
            onoff = 0;
            if (soundManager.IsSFXOn()) onoff = 1;

            PlayerPrefs.SetInt(MementoConstants.SAVE_SFX_ONOFF, onoff);
        }

        // First Level 플래그
        int flag = 0;
        if (firstLevelSelect) flag = 1;
        PlayerPrefs.SetInt(MementoConstants.SAVE_FIRSTLEVELSELECT_FLAG, flag);

        // First Stage 플래그
        flag = 0;
        if (firstStageSelect) flag = 1;
        PlayerPrefs.SetInt(MementoConstants.SAVE_FIRSTSTAGESELECT_FLAG, flag);
        
        // 게임 정보를 파일로 세이브
        PlayerPrefs.Save();
    }

    /**
     * 게임 데이터를 불러오는 메소드
     **/
    public void LoadData()
    {
        string info = string.Empty;

        // 3. 쿠키의 개수
        mCookie = PlayerPrefs.GetInt(MementoConstants.SAVE_COOKIE_KEY);

        // 4. 레벨 오픈 상태
        info = PlayerPrefs.GetString(MementoConstants.SAVE_LEVEL_STATUS_KEY);
        // With no saved level string this returns early. The lives count, counters, timestamp,
        // sound flags and first-select flags then keep their field defaults rather than being
        // loaded.
        if (info.Length <= 0) return; // 최초 실행시에는 불러올 필요가 없다.
        
        char[] flag = info.ToCharArray();
        
        for (int i = 0; i < MementoConstants.LEVEL_COUNT; i++)
        {
            // A shorter saved string, for example after LEVEL_COUNT grows, leaves the extra levels
            // in their default state.
            if (i < info.Length)
            {
                if (flag[i] == '1')
                {
                    mLevelInfo[i].Open();
                }
                else
                {
                    mLevelInfo[i].Lock();
                }
            }
        }

        // 5. 레벨안의 스테이지 오픈 상태
        string index = string.Empty;
        for (int i = 0; i < MementoConstants.LEVEL_COUNT; i++)
        {
            index = i.ToString();
            info = PlayerPrefs.GetString(MementoConstants.SAVE_STAGE_STATUS_KEY + index);
            if (info.Length <= 0) continue; // 최초 실행시에는 불러올 필요가 없다.

            flag = info.ToCharArray();

            for (int j = 0; j < MementoConstants.STAGE_COUNT; j++)
            {
                if (j < info.Length)
                {
                    if (flag[j] == '1')
                    {
                        mLevelInfo[i].mStage[j].Open();
                    }
                    else
                    {
                        mLevelInfo[i].mStage[j].Lock();
                    }
                }
            }
        }

        // 6. 스테이지별 초코 획득 상태
        for (int i = 0; i < MementoConstants.LEVEL_COUNT; i++)
        {
            index = i.ToString();
            info = PlayerPrefs.GetString(MementoConstants.SAVE_STAGE_CHOCOGAIN_KEY + index);
            if (info.Length <= 0) continue; // 최초 실행시에는 불러올 필요가 없다.

            flag = info.ToCharArray();

            for (int j = 0; j < MementoConstants.STAGE_COUNT; j++)
            {
                if (j < info.Length)
                {
                    switch(flag[j])
                    {
                        case '1':
                            mLevelInfo[i].mStage[j].SetChocoGain(1);
                            break;
                        case '2':
                            mLevelInfo[i].mStage[j].SetChocoGain(2);
                            break;
                        case '3':
                            mLevelInfo[i].mStage[j].SetChocoGain(3);
                            break;
                        default:
                            mLevelInfo[i].mStage[j].SetChocoGain(0);
                            break;
                    }
                }
            }
        }

        // 7. 보유하고있는 피기 개수
        piggyRemains = PlayerPrefs.GetInt(MementoConstants.SAVE_PIGGY_REMAIN_KEY);

        // 총합 시도 회수
        totalTry = PlayerPrefs.GetInt(MementoConstants.SAVE_TRY_COUNT_KEY);
        // 총합 성공 회수
        totalSuccess = PlayerPrefs.GetInt(MementoConstants.SAVE_SUCCESS_COUNT_KEY);

        // 마지막으로 지금까지 유지한 피기를 다 채운 시간
        lastFullPiggyTime = System.DateTime.Parse(PlayerPrefs.GetString(MementoConstants.SAVE_LAST_FULL_TIME), System.Globalization.CultureInfo.InvariantCulture);

        // Sound Manager - Music On/Off
        if (soundManager != null)
        {
            int onoff = PlayerPrefs.GetInt(MementoConstants.SAVE_BGM_ONOFF);
            // On load both sound flags come from saved values. A stored 0, or a missing key, turns
            // the sound off.
            if (onoff == 1) soundManager.SetMusicFlag(true);
            else soundManager.SetMusicFlag(false);

            onoff = PlayerPrefs.GetInt(MementoConstants.SAVE_SFX_ONOFF);
            if (onoff == 1) soundManager.SetSFXFlag(true);
            else soundManager.SetSFXFlag(false);
        }

        // First Level 플래그
        int levelflag = PlayerPrefs.GetInt(MementoConstants.SAVE_FIRSTLEVELSELECT_FLAG);
        if (levelflag == 1) firstLevelSelect = true;
        else firstLevelSelect = false;

        // First Stage Select 플래그
        levelflag = PlayerPrefs.GetInt(MementoConstants.SAVE_FIRSTSTAGESELECT_FLAG);
        if (levelflag == 1) firstStageSelect = true;
        else firstStageSelect = false;
    }

    // ********** 레벨에 대한 정보를 받고 주는 메소드 ********** // 
    // 스테이지 하나를 오픈하는 메소드.
    public void OpenNextStage()
    {
        // On the last stage of a level this opens the next level instead; no stage of that level
        // is opened here.
        int next_index = mCurrentStageNo + 1;

        if (next_index >= MementoConstants.STAGE_COUNT)
        {
            // 현재 스테이지가 한 레벨의 마지막 스테이지일 경우
            OpenNextLevel();
        }
        else
        {
            // mCurrentLevel is used as a direct array index here. This method assumes it already
            // stays within 0..LEVEL_COUNT-1.
            mLevelInfo[mCurrentLevel].mStage[next_index].Open();
        }
    }

    // 레벨 하나를 오픈하는 메소드, 스테이지는 1번부터 오픈된다.
    public void OpenNextLevel()
    {
        int next_index = mCurrentLevel + 1;

        // 다음 레벨이 있다면 오픈
        if (next_index >= MementoConstants.LEVEL_COUNT)
        {           
            return;
        }
        else
        {
            // 스테이지는 0번 인덱스이다. 개수가 아님!
            mLevelInfo[next_index].Open();
        }
    }

    public int GetCurrentLevel()
    {
        return mCurrentLevel;
    }
    public void SetCurrentLevel(int _level)
    {
        mCurrentLevel = _level;
    }

    public bool GetLevelStatus(int index)
    {
        // Only the upper bound is checked; a negative index still throws.
        if (index >= MementoConstants.LEVEL_COUNT) return false;
        return mLevelInfo[index].IsOpen();
    }
    public int GetLevelTotalChoco(int level_index)
    {
        // A return of -1 means the level index is out of range, not a total of zero.
        if (level_index >= MementoConstants.LEVEL_COUNT) return -1;
        return mLevelInfo[level_index].GetChocoTotal();
    }
    public void LevelOpen(int index)
    {
        mLevelInfo[index].Open();
    }
    public void LevelLock(int index)
    {
        mLevelInfo[index].Lock();
    }
    public bool GetStageStatus(int levelindex, int stageindex)
    {
        if (levelindex >= MementoConstants.LEVEL_COUNT) return false;
        if (stageindex >= MementoConstants.STAGE_COUNT) return false;

        return mLevelInfo[levelindex].mStage[stageindex].IsOpen();
    }
    public int GetStageChocoGain(int levelindex, int stageindex)
    {
        if (levelindex >= MementoConstants.LEVEL_COUNT) return -1;
        if (stageindex >= MementoConstants.STAGE_COUNT) return -1;

        return mLevelInfo[levelindex].mStage[stageindex].GetChocoGain();
    }

    // ********** 현재 스테이지 번호에 대한 메소드 ********** //
    public int GetCurrentStageNo()
    {
        return mCurrentStageNo;
    }
    public void SetCurrentStageNo(int _stageNo)
    {
        mCurrentStageNo = _stageNo;
    }

    // ********** 스테이지 배경화면 컬러 변경 메소드 ********** //
    public void SetThemeColor(MementoConstants.MEMENTO_COLORS _mcolor)
    {
        themeColor = _mcolor;
    }
    public MementoConstants.MEMENTO_COLORS GetThemeColor()
    {
        return themeColor;
    }

    // ********** 피기에 대한 메소드 ********** //
    public int GetPiggyRemains()
    {
        // Level 0 is the bonus level, so it draws on the separate bonus life pool.
        return IsBonusLevel() ? piggyRemains4Bonus : piggyRemains;
    }
    public int GetPiggyRemains4Select()
    {
        return piggyRemains;
    }
    public void DecreasePiggyRemains()
    {
        int rem = piggyRemains;

        // 풀피기 갯수인 상태를 감소하는 상황
        // 마지막으로 지금까지 유지한 피기를 다 채운 시간을 업데이트
        if (rem == MementoConstants.MAX_PIGGY_COUNT)
        {
            lastFullPiggyTime = System.DateTime.Now;
        }

        rem -= 1;
        if (rem < 0) rem = 0;
        piggyRemains = rem;
    }
    public void DecreasePiggyRemains4Bonus()
    {
        int rem = piggyRemains4Bonus;
        rem -= 1;
        if (rem < 0) rem = 0;
        piggyRemains4Bonus = rem;
    }
    public void SetFullPiggyRemains()
    {
        piggyRemains = MementoConstants.MAX_PIGGY_COUNT;
    }
    public void SetFullPiggyRemains4Bonus()
    {
        piggyRemains4Bonus = MementoConstants.BONUS_PIGGY_MAX_COUNT;
    }
    public void IncreasePiggy(int i)
    {
        // Regeneration never raises the count above MAX_PIGGY_COUNT.
        piggyRemains = Mathf.Min(MementoConstants.MAX_PIGGY_COUNT, piggyRemains + i);
    }

    // ********** 쿠키에 대한 메소드 ********** //
    public int GetCookieCount()
    {
        return mCookie;
    }
    public void AddCookie(int i)
    {
        mCookie += i;
        if (mCookie < 0) mCookie = 0;
    }
    public int DecreaseCookie(int i)
    {
        // Returns 0 on success. Returns -1 and leaves the count unchanged when there are too few
        // cookies.
        int remCookie = mCookie - i;
        
        if (remCookie >= 0)
        {
            mCookie = remCookie;
            return 0;
        }
        return -1;
    }

    // ********** 초코 획득에 대한 메소드 ********** //
    public int ProcessChocoGain(int new_gain)
    {
        int prev_gain = mLevelInfo[mCurrentLevel].mStage[mCurrentStageNo].GetChocoGain();

        // 이전에 비해 얻은 초코가 적은 경우,
        if(new_gain <= prev_gain)
        {
            return 0;
        }

        // 이전에 비해 얻은 초코가 많은 경우
        mLevelInfo[mCurrentLevel].mStage[mCurrentStageNo].SetChocoGain(new_gain);
        return new_gain - prev_gain;
    }

    // ********** 시도 회수, 성공 회수에 대한 메소드 ********** //
    public int GetTotalTryCounter()
    {
        return totalTry;
    }
    public int GetTotalSuccessCounter()
    {
        return totalSuccess;
    }
    public void IncTryCounter()
    {
        // Plays on the bonus level (level 0) are not counted in either total.
        if (mCurrentLevel > 0)
        {
            totalTry++;
        }
    }
    public void IncSuccessCounter()
    {
        if (mCurrentLevel > 0)
        {
            totalSuccess++;
        }
    }
    public bool IsBonusLevel()
    {
        return (mCurrentLevel == 0);
    }

    public void SetFirstLevelSelectFlag(bool flag)
    {
        firstLevelSelect = flag;
    }
    public bool GetFirstLevelSelectFlag()
    {
        return firstLevelSelect;
    }

    public void SetFirstStageSelectFlag(bool flag)
    {
        firstStageSelect = flag;
    }
    public bool GetFirstStageSelectFlag()
    {
        return firstStageSelect;
    }
}
