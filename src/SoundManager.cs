using UnityEngine;

/// <summary>
/// Sound Manager
/// 사운드를 관리하는 매니저입니다.
/// </summary>
public class SoundManager : MonoBehaviour
{
    // BGM Variable
    public AudioClip titleBGM;
    public AudioClip soundButton01;
    public AudioClip soundButton02;
    public AudioClip soundStageSelect;
    public AudioClip soundDialRotate;
    public AudioClip soundStageStart;

    public AudioClip soundPiggyEnlarge;

    public AudioClip soundSuccess;
    public AudioClip soundFail;
    public AudioClip soundShoot;

    public AudioClip soundBarSelect;
    public AudioClip soundArrowBar;
    public AudioClip soundBoundBar;
    public AudioClip soundColorChanger;
    public AudioClip soundMagnifyBar;

    public AudioClip soundPiggyAbsorb;
    public AudioClip soundBonusMinpy;
    public AudioClip soundPullSling;
    public AudioClip soundWarpIn;

    private AudioSource[] mSoundPlayer;

    private bool flagMusicOn = true;
    private bool flagSFXOn = true;

    #region Singleton
    public static SoundManager mSoundManager = null;
    #endregion

    // ********** Unity Code Zone ********** //
    void Awake()
    {
        #region Singleton
        if (mSoundManager == null)
        {
            mSoundManager = this;
            DontDestroyOnLoad(gameObject);
        }
        else
        {
            Destroy(gameObject);
        }
        #endregion

        // Every AudioSource on this object is collected. Index 0 is reserved for music and the
        // rest are used for effects, so at least two sources are required.
        mSoundPlayer = GetComponents<AudioSource>();
    }

    /// <summary>
    /// Music starts only when source 0 is idle, so a playing track is not restarted. If the music
    /// flag is off at this point, nothing plays.
    /// </summary>
    void Start()
    {   
        // Play the BGM only while the title scene.
        if (mSoundPlayer[0].isPlaying == true)
        {
            // Nothing
        }
        else
        {
            mSoundPlayer[0].clip = titleBGM;
            mSoundPlayer[0].loop = true;

            // Music의 활성화 상태에 따라 재생
            if(flagMusicOn) mSoundPlayer[0].Play();
        }
    }

    // ********** 사운드 출력을 위한 메소드 ********** //
    // 사운드 출력을 위한 메소드 - 인자 사운드 ID에 맞춰서 재생한다.
    public void PlayMementoSound(string sound_id)
    {
        // SFX이 비활성화인 경우 사운드 재생 안함
        if (!flagSFXOn) return;

        // Player의 배열을 모두 확인하여 가능한 플레이어를 찾도록 한다.
        // 인덱스 0은 배경음악을 위해서 건너뛴다.
        AudioSource player = null;
        // The first idle effects source is used. When all are busy, source 1 is cut off and
        // reused.
        for (int i = 1; i < mSoundPlayer.Length; i++)
        {
            if (mSoundPlayer[i].isPlaying == false)
            {
                player = mSoundPlayer[i];
                break;
            }
        }

        // 재생가능한 플레이어가 없는 경우, #1을 이용하도록 한다.
        if (player == null) player = mSoundPlayer[1];
        
        // 사운드 아이디에 따라서 해당 사운드를 재생한다.
        player.clip = soundSuccess;
        if (sound_id == MementoConstants.SOUND_STAGE_SUCCESS)
        {
            player.clip = soundSuccess;
        }
        else if (sound_id == MementoConstants.SOUND_STAGE_FAIL)
        {
            player.clip = soundFail;
        }
        else if (sound_id == MementoConstants.SOUND_PIGGY_SHOOT)
        {
            player.clip = soundShoot;
        }
        else if (sound_id == MementoConstants.SOUND_BAR_SELECT)
        {
            player.clip = soundBarSelect;
        }
        else if (sound_id == MementoConstants.SOUND_ARROW_BAR)
        {
            player.clip = soundArrowBar;
        }
        else if (sound_id == MementoConstants.SOUND_BOUND_BAR)
        {
            player.clip = soundBoundBar;
        }
        else if (sound_id == MementoConstants.SOUND_COLOR_CHANGER)
        {
            player.clip = soundColorChanger;
        }
        else if (sound_id == MementoConstants.SOUND_MAGNIFY_BAR)
        {
            player.clip = soundMagnifyBar;
        }
        else if (sound_id == MementoConstants.SOUND_PIGGY_ABSORB)
        {
            player.clip = soundPiggyAbsorb;
        }
        else if (sound_id == MementoConstants.SOUND_DIAL_ROTATE)
        {
            player.clip = soundDialRotate;
        }
        else if (sound_id == MementoConstants.SOUND_STAGE_SELECT)
        {
            player.clip = soundStageSelect;
        }
        else if (sound_id == MementoConstants.SOUND_STAGE_START)
        {
            player.clip = soundStageStart;
        }
        else if (sound_id == MementoConstants.SOUND_BUTTON01)
        {
            player.clip = soundButton01;
        }
        else if (sound_id == MementoConstants.SOUND_BUTTON02)
        {
            player.clip = soundButton02;
        }
        else if (sound_id == MementoConstants.SOUND_BONUS_MINPY_HIT)
        {
            player.clip = soundBonusMinpy;
        }
        else if (sound_id == MementoConstants.SOUND_PULL_SLING)
        {
            player.clip = soundPullSling;
        }
        else if (sound_id == MementoConstants.SOUND_WARP_IN)
        {
            player.clip = soundWarpIn;
        }

        player.Play();
    }

    public void PlayButtonSound1()
    {
        PlayMementoSound(MementoConstants.SOUND_BUTTON01);
    }

    public void PlayButtonSound2()
    {
        PlayMementoSound(MementoConstants.SOUND_BUTTON02);
    }

    public void PlayButtonSound3()
    {
        PlayMementoSound(MementoConstants.SOUND_DIAL_ROTATE);
    }

    // ********** Sound manager의 활성화에 관련된 메소드 ********** //
    // Music On/Off 상태 확인
    public bool IsMusicOn()
    {
        return flagMusicOn;
    }

    // Music On/Off를 Toggle 한다.
    // On -> Off, Off -> On으로 동작
    public void ToggleMusicFlag()
    {
        // Unlike SetMusicFlag, toggling also starts or stops source 0 straight away.
        flagMusicOn = flagMusicOn ? false : true;

        if (flagMusicOn == false)
        {
            mSoundPlayer[0].Stop();
        }
        else
        {
            mSoundPlayer[0].Play();
        }
    }

    // Music On/Off 상태를 외부에서 특정의 상태로 변경한다.
    public void SetMusicFlag(bool flag)
    {
        // This only records the state. It does not start or stop the music that is already
        // playing.
        flagMusicOn = flag;
    }

    // SFX On/Off 상태 확인
    public bool IsSFXOn()
    {
        return flagSFXOn;
    }

    // SFX On/Off를 Toggle 한다.
    // On -> Off, Off -> On으로 동작
    public void ToggleSFXFlag()
    {
        flagSFXOn = flagSFXOn ? false : true;
    }

    // SFX On/Off 상태를 외부에서 특정의 상태로 변경한다.
    public void SetSFXFlag(bool flag)
    {
        flagSFXOn = flag;
    }
}
