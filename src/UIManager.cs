/*
 * Drives one scene's game UI as a Unity component. It dims the screen while slowing time, through
 * two coroutines that ramp Time.timeScale and the sound-effect pitch. It also flashes red and
 * white overlays, spawns skill cut-ins, refreshes score and damage labels, and shows the
 * stage-clear, game-over, pause and coin-reward screens. Other code reaches it through the static
 * Instance set in Awake. Awake resets overlays and popups and applies the saved sound and music
 * settings, while Start gives three of its methods to IapManager as callbacks. Several DOTween
 * tweens use SetUpdate(true) so they keep normal speed while time is slowed.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using DG.Tweening;
using UnityEngine.SceneManagement;
using System;
using UnityEngine.UI;

public class UIManager : MonoBehaviour
{
    /// <summary>
    /// Assigned only in Awake, so each UIManager that wakes replaces the previous one; no code here
    /// clears it when the object is destroyed.
    /// </summary>
    private static UIManager sInstance;

    // Prop 
    //------------------------------------------------------------
    public static UIManager Instance
    {
        get
        {
            return sInstance;
        }
        // The setter discards its value, so Instance is read-only in practice and only Awake
        // changes the backing field.
        private set { }
    }
    [SerializeField]
    private Image blackScreen;
    [SerializeField]
    private GameObject skillUIGroup;                            // 스킬 아이콘들 모음
    [SerializeField]
    private GameObject swipeToSkillText;                        // 스킬을 사용하기 위한 고정 문구
    [SerializeField]
    private RectTransform skillCutPosition;                     // 스킬 컷씬이 나오는 위치
    [SerializeField]
    private GameObject skillCutSrc;                             // 스킬 컷씬의 원본
    [SerializeField]
    private float prevTimeScale = 1;
    [SerializeField]
    private RectTransform dockTrans;
    public Text scoreText;

    [Header("StageClear")]
    [SerializeField]
    public GameObject stageClearObj;
    [SerializeField]
    private RectTransform clearBanner;
    public StageClearPopup scp;
    public ChangeCharacter changeCharacter;

    [Header("ChangeCharacter")]
    [SerializeField]
    private GameObject changeCharacterPopup;
    [SerializeField]
    private ChangeCharacter changeCharacterS;

    [SerializeField]
    private TouchManager touchManager;

    [Header("Main")]
    [SerializeField]
    private GameObject mainUIObj;
    [SerializeField]
    private Image bloodScreen;
    [SerializeField]
    private Image whiteScreen;
    [SerializeField]
    private Text ballCountText;
    [SerializeField]
    private Text ballDamageText;
    [SerializeField]
    private Text physicsDamageText;
    [SerializeField]
    private Text magicDamageText;
    [SerializeField]
    private Text magicTotal;
    [SerializeField]
    private Text meleeTotal;
    [SerializeField]
    private GameObject oneMorePopup;

    [Header("ScoreScene")]
    [SerializeField]
    private GameObject scoreSceneObj;

    [Header("Pause")]
    [SerializeField]
    private GameObject pausePopup;

    [Header("Common")]
    [SerializeField]
    private GameObject touchBlockObj;
    [SerializeField]
    private GameObject loadingObj;
    public GameObject soundOn;
    public GameObject soundOff;
    public GameObject musicOn;
    public GameObject musicOff;
    public GameObject tutorialObj;

    public UniShare uniShare;

    public GameObject coinUISrc;
    public Button coinButton;
    // Method 
    //------------------------------------------------------------
    private bool isRunningCoroutineBlackScreenOn = false;
    private bool isRunningCoroutineBlackScreenOff = false;

    /// <summary>
    /// 배경을 어둡게, 게임을 느리게
    /// </summary>
    public void BlackScreenOn()
    {
        // While the stage is cleared, the screen is neither dimmed nor slowed.
        if (GameManager.Instance.isStageClear)
            return;

        blackScreen.gameObject.SetActive(true);
        blackScreen.DOKill();
        // SetUpdate(true) runs the fade on unscaled time, because the coroutine below is lowering
        // Time.timeScale at the same moment and would otherwise stretch the fade.
        blackScreen.DOColor(new Color(0f, 0f, 0f, 0.635f), 0.15f).SetUpdate(true);

        // Stopping the restore ramp first keeps the two coroutines from both writing
        // Time.timeScale; stopping by string only works because both coroutines are started by
        // name.
        StopCoroutine("BlackScreenOffCoroutine");
        isRunningCoroutineBlackScreenOff = false;
        StartCoroutine("BlackScreenOnCoroutine");
    }
    IEnumerator BlackScreenOnCoroutine() // 시간을 조금 느리게 하는 코루틴
    {
        if (isRunningCoroutineBlackScreenOn)
        {
            yield break;
        }

        isRunningCoroutineBlackScreenOn = true;

        float targetScale = 0.05f;                  // 목표로 하는 시간 배속
        float totalTime = 0;                        // 총 시간
        float intervalTime = 0.15f;                 // 명령을 실행할 시간

        while (true)
        {
            // Unscaled delta is needed here because scaled delta shrinks as timeScale drops, which
            // would slow the ramp itself. Example: after 0.075 s real time the ratio is 0.5 and
            // timeScale = Lerp(1, 0.05, 0.5) = 0.525; at 0.15 s it reaches 0.05.
            totalTime += Time.unscaledDeltaTime;                    // 명령이 실행된 후의 시간 계산
            float ratio = Mathf.Clamp01(totalTime / intervalTime);  // 0 ~ 1
            Time.timeScale = Mathf.Lerp(1f, targetScale, ratio);    // 이후의 시간은 0~1 사이의 비율에 따라서, 목표 Scale에 도달
            AudioManager.Instance.SetSFXPitch(Time.timeScale);
            if (totalTime >= intervalTime)         // 원하는 시간이 흐르면
            {
                break;
            }

            yield return null;
        }
        // The skill icons appear only after the slow-down completes; if BlackScreenOff stops this
        // coroutine earlier, this line is never reached.
        skillUIGroup.SetActive(true);
        isRunningCoroutineBlackScreenOn = false;
    }
    /// <summary>
    /// 배경을 밝게, 게임속도를 빠르게
    /// </summary>
    public void BlackScreenOff()
    {
        blackScreen.DOKill();
        // Unlike the fade-in, this tween has no SetUpdate(true), so it runs on scaled time and is
        // hidden only when it completes.
        blackScreen.DOColor(new Color(0f, 0f, 0f, 0f), 0.1f).OnComplete(() => { blackScreen.gameObject.SetActive(false); });
        // The restore ramp starts only when time is below normal speed; at 1 nothing is restarted,
        // but the skill icons are still hidden below.
        if (Time.timeScale < 1f)
        {
            StopCoroutine("BlackScreenOnCoroutine");
            isRunningCoroutineBlackScreenOn = false;
            StartCoroutine("BlackScreenOffCoroutine");
        }
        skillUIGroup.SetActive(false);
    }
    IEnumerator BlackScreenOffCoroutine() // 시간을 원래대로 되돌려주는 코루틴
    {
        if (isRunningCoroutineBlackScreenOff)
        {
            yield break;
        }

        isRunningCoroutineBlackScreenOff = true;

        float targetScale = 1f;                     // 목표로 하는 시간
        float totalTime = 0;                        // 총 시간
        float intervalTime = 0.1f;                  // 명령을 실행할 시간

        while (true)
        {
            // This ramp uses scaled delta, so at a low timeScale the 0.1 s target takes longer in
            // real time. It starts from 0.2 rather than the current scale: after 0.05 s of scaled
            // time the ratio is 0.5 and timeScale = Lerp(0.2, 1, 0.5) = 0.6.
            totalTime += Time.deltaTime;                            // 명령이 실행된 후의 시간 계산
            float ratio = Mathf.Clamp01(totalTime / intervalTime);  // 0 ~ 1

            Time.timeScale = Mathf.Lerp(0.2f, targetScale, ratio); // 이후의 시간은 0~1 사이의 비율에 따라서, 목표 Scale에 도달
            AudioManager.Instance.SetSFXPitch(Time.timeScale);

            if (totalTime >= intervalTime)         // 원하는 시간이 흐르면
            {
                // The flag is cleared only on normal completion; when BlackScreenOn stops this
                // coroutine, it clears the flag itself.
                isRunningCoroutineBlackScreenOff = false;
                break;
            }

            yield return null;
        }
    }
    /// <summary>
    /// 핏빛 스크린
    /// </summary>
    public void BloodScreen()
    {
        // A flash that is still fading is not restarted, so hits within the 0.3 s fade produce a
        // single flash.
        if (bloodScreen.gameObject.activeSelf)
        {
            return;
        }

        bloodScreen.gameObject.SetActive(true);
        bloodScreen.DOKill();
        bloodScreen.color = new Color(1f, 0f, 0f, 0.5f);
        bloodScreen.DOColor(new Color(1f, 0f, 0f, 0f), 0.3f).OnComplete(() => { bloodScreen.gameObject.SetActive(false); });
    }
    /// <summary>
    /// 하얀 스크린
    /// </summary>
    public void LightningScreen()
    {
        // Unlike BloodScreen, each call restarts the flash: DOKill drops the running fade and
        // alpha jumps back to fully white before the 0.7 s fade.
        whiteScreen.gameObject.SetActive(true);
        whiteScreen.DOKill();
        whiteScreen.color = new Color(1f, 1f, 1f, 1f);
        whiteScreen.DOColor(new Color(1f, 1f, 1f, 0f), 0.7f).OnComplete(() => { whiteScreen.gameObject.SetActive(false); });
    }

    /// <summary>
    /// 스킬 컷씬을 추가. 인자로 스킬의 캐릭터타입이 들어옴
    /// </summary>
    public void AddSkillCutScene(CHARACTERTYPE charType, int skillNum = 1)
    {
        if (skillCutSrc != null)
        {
            // Nothing is spawned when no source is assigned. The copy is parented under
            // skillCutPosition and is not destroyed by this class.
            GameObject obj = Instantiate(skillCutSrc, Vector3.zero, Quaternion.identity, skillCutPosition);
            SkillCutScene script = obj.GetComponent<SkillCutScene>();
            if (script != null)
            {
                script.SetCharacterType(charType, skillNum);
            }
            // The as-cast yields null if the prefab root is not a RectTransform, so the source
            // must be a UI object for the next line to work.
            RectTransform skillRect = obj.transform as RectTransform;
            skillRect.anchoredPosition3D = Vector3.zero;
        }
    }
    /// <summary>
    /// 캐릭터 교체창에 스킬 정보를 갱신해준다
    /// </summary>
    public void ChangeCharacterSetHero(CHARACTERTYPE charType)
    {
        if (changeCharacterS)
        {
            changeCharacterS.SetDrawCard(charType);
        }
    }
    /// <summary>
    /// 캐릭터 교체창을 킨다
    /// </summary>
    public void ChangeCharacterPopupOn()
    {
        if (changeCharacterPopup)
        {
            changeCharacterPopup.SetActive(true);
        }
    }
    /// <summary>
    /// 캐릭터 교체창을 끈다
    /// </summary>
    public void ChangeCharacterPopupOff()
    {
        if (changeCharacterPopup)
        {
            changeCharacterPopup.SetActive(false);
        }
    }
    /// <summary>
    /// 스킬 UI를 사라지게 함
    /// </summary>
    public void OffSkillUIGroup()
    {
        skillUIGroup.SetActive(false);
    }
    /// <summary>
    /// 스킬을 사용할 수 있다는 UI를 켠다
    /// </summary>
    public void OnSwipeToUseSkill()
    {
        if (swipeToSkillText)
        {
            swipeToSkillText.SetActive(true);
        }
    }
    /// <summary>
    /// 스킬을 사용할 수 있다는 UI를 끈다
    /// </summary>
    public void OffSwipeToUseSkill()
    {
        if (swipeToSkillText)
        {
            swipeToSkillText.SetActive(false);
        }
    }
    /// <summary>
    /// 리셋
    /// </summary>
    public void Reset()
    {
        // Reloads the scene at build index 0, not the current scene.
        SceneManager.LoadScene(0);
    }

    /// <summary>
    /// 터치마냐저 Up시킨다
    /// </summary>
    public void TouchManagerTouchUp()
    {
        if (touchManager)
        {
            touchManager.TouchUp();
        }
    }
    /// <summary>
    /// 터치매니저의 스크롤 Down상태를 초기화해준다
    /// </summary>
    public void TouchScrollTouchReset()
    {
        if (touchManager)
        {
            touchManager.ScrollTouchReset();
        }
    }
    /// <summary>
    /// 터치 블락을 켠다
    /// </summary>
    public void TouchBlockOn()
    {
        if (touchBlockObj != null)
        {
            touchBlockObj.SetActive(true);
        }
    }
    /// <summary>
    /// 터치 블락을 끈다
    /// </summary>
    public void TouchBlockOff()
    {
        if (touchBlockObj != null)
        {
            touchBlockObj.SetActive(false);
        }
    }
    /// <summary>
    /// Calls below reach PlayerInfo.Instance and AudioManager.Instance, so those singletons must
    /// already exist when this Awake runs.
    /// </summary>
    void Awake()
    {
        // 이 스크립트가 참조되도록 인스턴스로 만듬.
        sInstance = this;

        TouchBlockOff();

        if (stageClearObj)
        {
            stageClearObj.SetActive(false);
        }
        if (changeCharacterPopup)
        {
            changeCharacterPopup.SetActive(false);
        }

        SetScoreText(0);
        blackScreen.gameObject.SetActive(false);
        bloodScreen.gameObject.SetActive(false);
        whiteScreen.gameObject.SetActive(false);
        if (mainUIObj != null && mainUIObj.activeSelf == false)
        {
            mainUIObj.SetActive(true);
        }
        if (oneMorePopup != null)
        {
            oneMorePopup.SetActive(false);
        }

        // Applying the saved settings through SoundOn, SoundOff, MusicOn and MusicOff also writes
        // them back to PlayerInfo and refreshes the toggle objects; SoundOn also plays a button
        // click at startup.
        if (PlayerInfo.Instance.isSoundOn)
        {
            SoundOn();
        }
        else
        {
            SoundOff();
        }

        if (PlayerInfo.Instance.isMusicOn)
        {
            MusicOn();
        }
        else
        {
            MusicOff();
        }
        LoadingBlockOff();
        OffSwipeToUseSkill();
        // The game-start counter goes up once every time this UI wakes, including after a Reset
        // reload.
        PlayerInfo.Instance.GameStartCountUp();
        TutorialCheck();
    }

    void Start()
    {
        // Plain assignment replaces any earlier handlers, so IapManager calls back into the most
        // recently started UIManager.
        IapManager.Instance.buyCoinSuccess = this.CoinBuySuccess;
        IapManager.Instance.loadingBlockOn = this.LoadingBlockOn;
        IapManager.Instance.loadingBlockOff = this.LoadingBlockOff;
    }
    /// <summary>
    /// 몬스터 이동 연출시
    /// </summary>
    public void ForMoveUIOff()
    {
        // Prepares for the monster-move sequence: it blocks touches, drops the dark overlay
        // without ramping Time.timeScale back (unlike BlackScreenOff), resets the ball and hides
        // the skill icons.
        TouchBlockOn();
        blackScreen.DOKill();
        skillUIGroup.SetActive(false);
        blackScreen.DOColor(new Color(0f, 0f, 0f, 0f), 0.1f).OnComplete(() => { blackScreen.gameObject.SetActive(false); });
        GameManager.Instance.BallPosReset();

        GameManager.Instance.MonsterTooSaCheDelete();

        // The dock slides up to y=186 on unscaled time; ForMoveUIOn slides it back to 0 and lifts
        // the touch block.
        dockTrans.DOAnchorPosY(186f, 0.5f).SetUpdate(true).SetEase(Ease.OutBack);
    }
    /// <summary>
    /// 다시 UI 끔
    /// </summary>
    public void ForMoveUIOn()
    {
        TouchBlockOff();

        dockTrans.DOAnchorPosY(0f, 0.5f).SetUpdate(true).SetEase(Ease.OutBack);
    }
    /// <summary>
    /// 스테이지 클리어 팝업
    /// </summary>
    public void StageClear()
    {
        // The blood overlay is switched off at once instead of waiting for its fade. Sound-effect
        // pitch returns to 1, but Time.timeScale is left as it is.
        if (bloodScreen.gameObject.activeSelf)
        {
            bloodScreen.gameObject.SetActive(false);
        }

        OffSkillUIGroup();
        TouchScrollTouchReset();
        OffSwipeToUseSkill();
        AudioManager.Instance.SetSFXPitch(1);

        if (stageClearObj)
        {
            stageClearObj.SetActive(true);
        }
    }
    /// <summary>
    /// Score 텍스트를 갱신해준다
    /// </summary>
    public void SetScoreText(int score)
    {
        if (scoreText)
        {
            scoreText.text = score.ToString();
        }
    }
    /// <summary>
    /// 공 개수 갱신
    /// </summary>
    public void SetBallCountText(int num)
    {
        if (ballCountText)
        {
            ballCountText.text = "+" + num;
            // The punch uses strength 0.3, duration 0.3 s, vibrato 10 and elasticity 3 on unscaled
            // time; OnComplete puts the scale back to exactly one.
            ballCountText.transform.DOPunchScale(new Vector3(0.3f, 0.3f, 0.3f), 0.3f, 10, 3).SetUpdate(true).OnComplete(() => { ballCountText.transform.localScale = Vector3.one; });
        }
    }
    /// <summary>
    /// 데미지 갱신(+A)
    /// </summary>
    public void SetBallDamageText(int num)
    {
        if (ballDamageText)
        {
            // The label shows ten times the value: num 3 is displayed as "30".
            ballDamageText.text = (num * 10).ToString();
            ballDamageText.transform.DOPunchScale(new Vector3(0.3f, 0.3f, 0.3f), 0.3f, 10, 3).SetUpdate(true).OnComplete(() => { ballDamageText.transform.localScale = Vector3.one; });

            // Both totals are recomputed from GameManager fields rather than from num, so
            // GameManager must already hold the new value when this is called.
            SetMeleeTotalText();
            SetMagicTotalText();
        }
    }
    /// <summary>
    /// 물리
    /// </summary>
    public void SetPhysicsDamageText(int num)
    {
        if (physicsDamageText)
        {
            physicsDamageText.text = "x" + num;
            physicsDamageText.transform.DOPunchScale(new Vector3(0.3f, 0.3f, 0.3f), 0.3f, 10, 3).SetUpdate(true).OnComplete(() => { physicsDamageText.transform.localScale = Vector3.one; });

            SetMeleeTotalText();
        }
    }
    /// <summary>
    /// 마법
    /// </summary>
    public void SetMagicDamageText(int num)
    {
        if (magicDamageText)
        {
            magicDamageText.text = "x" + num;
            magicDamageText.transform.DOPunchScale(new Vector3(0.3f, 0.3f, 0.3f), 0.3f, 10, 3).SetUpdate(true).OnComplete(() => { magicDamageText.transform.localScale = Vector3.one; });

            SetMagicTotalText();
        }
    }
    /// <summary>
    /// 최종 마법 데미지 갱신
    /// </summary>
    void SetMagicTotalText()
    {
        // 마법뎀 = 기본뎀(A) * 배수(X);
        if (magicTotal)
        {
            // Each factor is cast to int before multiplying, so any fraction is dropped first:
            // ball 2 and magic 3 give 2 * 10 * 3 = "60".
            magicTotal.text = ((int)GameManager.Instance.BALLDAMAGEUP * 10 * (int)GameManager.Instance.MAGICDAMAGEUP).ToString();
            magicTotal.transform.DOPunchScale(new Vector3(0.3f, 0.3f, 0.3f), 0.3f, 10, 3).SetUpdate(true).OnComplete(() => { magicTotal.transform.localScale = Vector3.one; });
        }
    }
    /// <summary>
    /// 최종 물리 데미지 갱신
    /// </summary>
    void SetMeleeTotalText()
    {
        // 물리뎀 = 기본뎀(A) * 배수(X);
        if (meleeTotal)
        {
            meleeTotal.text = ((int)GameManager.Instance.BALLDAMAGEUP * 10 * (int)GameManager.Instance.PHYSICSDAMAGEUP).ToString();
            meleeTotal.transform.DOPunchScale(new Vector3(0.3f, 0.3f, 0.3f), 0.3f, 10, 3).SetUpdate(true).OnComplete(() => { meleeTotal.transform.localScale = Vector3.one; });
        }
    }
    /// <summary>
    /// 게임 오버시 연출
    /// </summary>
    public void GameOver()
    {
        // Score is saved and achievements checked before the interstitial is requested and the
        // score screen sequence starts.
        PlayerInfo.Instance.SaveScore();
        SocialPlatformManager.Instance.CheckScoreAchievement();
        ADSManager.Instance.ShowInterstitial();
        StartCoroutine(GameOverCoroutine());
    }
    IEnumerator GameOverCoroutine()
    {
        AudioManager.Instance.SetSFXPitch(1);

        // A realtime wait, so the one-second delay is not stretched by a slowed timeScale.
        // Afterwards the game keeps running at 0.4 behind the score screen, and the coin button
        // shows only when PlayerInfo reports the timed coin ad available.
        yield return new WaitForSecondsRealtime(1.0f);
        Time.timeScale = 0.4f;
        coinButton.gameObject.SetActive(PlayerInfo.Instance.CheckIsTimeCoinADS());
        if (scoreSceneObj != null)
        {
            scoreSceneObj.SetActive(true);
        }
        if (mainUIObj != null)
        {
            mainUIObj.SetActive(false);
        }
    }
    /// <summary>
    /// One More 연출(게임오버시 광고보고 이어하기 표시)
    /// </summary>
    public void OneMoreOn()
    {
        StartCoroutine(OneMoreOnCorou());
    }
    IEnumerator OneMoreOnCorou()
    {
        // This wait uses scaled time: at timeScale 0.4 it lasts 2.5 s in real time, and at 0 it
        // never finishes.
        yield return new WaitForSeconds(1.0f);
        if (oneMorePopup != null)
        {
            oneMorePopup.SetActive(true);
        }
    }
    /// <summary>
    /// One More 끔
    /// </summary>
    public void OneMoreOff()
    {
        if (oneMorePopup != null && oneMorePopup.activeSelf == true)
        {
            oneMorePopup.SetActive(false);
        }
    }
    /// <summary>
    /// 로딩 연출 켬
    /// </summary>
    public void LoadingBlockOn()
    {
        if (loadingObj)
        {
            loadingObj.SetActive(true);
        }
    }
    /// <summary>
    /// 로딩 연출 끔
    /// </summary>
    public void LoadingBlockOff()
    {
        if (loadingObj)
        {
            loadingObj.SetActive(false);
        }
    }

    /// <summary>
    /// Pause flips this flag on every call, even when the popup check skips the body. The popup's
    /// active state decides whether timeScale is saved or restored.
    /// </summary>
    private bool isPause = false;
    /// <summary>
    /// 포즈
    /// </summary>
    public void Pause()
    {
        AudioManager.Instance.ButtonClick();
        if (isPause == false)
        {
            if (!pausePopup.activeSelf)
            {
                prevTimeScale = Time.timeScale;
                Time.timeScale = 0;
                pausePopup.SetActive(true);
            }
        }
        else
        {
            if (pausePopup.activeSelf)
            {
                Time.timeScale = prevTimeScale;
                pausePopup.SetActive(false);
            }
        }
        isPause = !isPause;
    }
    /// <summary>
    /// 메인씬으로 돌아감
    /// </summary>
    public void GoHome()
    {
        AudioManager.Instance.SFXStop();
        AudioManager.Instance.ButtonClick();
        // The saved file is deleted before the main scene is loaded by name.
        PlayerInfo.Instance.SavedFileDelete();
        SceneManager.LoadScene("mainScene");
    }
    /// <summary>
    /// 리더보드를 보여준다
    /// </summary>
    public void LeaderBoardShow()
    {
        SocialPlatformManager.Instance.ShowLeaderBoard();
        AudioManager.Instance.ButtonClick();
    }
    /// <summary>
    /// 업적을 보여준다
    /// </summary>
    public void AchievementShow()
    {
        SocialPlatformManager.Instance.ShowAchieVEments();
        AudioManager.Instance.ButtonClick();
    }
    /// <summary>
    /// 공유하기
    /// </summary>
    public void Share()
    {
        uniShare.TakeScreenshotAndShare();
        AudioManager.Instance.ButtonClick();
    }
    /// <summary>
    /// 효과음 재생
    /// </summary>
    public void SoundOn()
    {
        // The two objects are shown inversely: while sound is on, soundOn is hidden and soundOff
        // is shown.
        PlayerInfo.Instance.SoundOn();

        if (soundOn)
        {
            soundOn.SetActive(false);
        }
        if (soundOff)
        {
            soundOff.SetActive(true);
        }
        AudioManager.Instance.SFXStart();
        AudioManager.Instance.ButtonClick();
    }
    /// <summary>
    /// 효과음 끔
    /// </summary>
    public void SoundOff()
    {
        PlayerInfo.Instance.SoundOff();

        if (soundOn)
        {
            soundOn.SetActive(true);
        }
        if (soundOff)
        {
            soundOff.SetActive(false);
        }
        AudioManager.Instance.SFXStop();
    }
    /// <summary>
    /// 배경음 재생
    /// </summary>
    public void MusicOn()
    {
        PlayerInfo.Instance.MusicOn();

        if (musicOn)
        {
            musicOn.SetActive(false);
        }
        if (musicOff)
        {
            musicOff.SetActive(true);
        }
        AudioManager.Instance.BGMStart();
        // Playback restarts with the "main" track every time music is switched on, including
        // during Awake.
        AudioManager.Instance.PlayBGM("main", 0.17f);
    }
    /// <summary>
    /// 배경음 끔
    /// </summary>
    public void MusicOff()
    {
        PlayerInfo.Instance.MusicOff();

        if (musicOn)
        {
            musicOn.SetActive(true);
        }
        if (musicOff)
        {
            musicOff.SetActive(false);
        }
        AudioManager.Instance.BGMStop();
    }
    /// <summary>
    /// 광고봐서 코인 받는 버튼에 사용
    /// </summary>
    public void ShowAdAndGetCoin()
    {
        // Without network reachability the call does nothing and gives no feedback.
        if (Application.internetReachability != NetworkReachability.NotReachable)
        {
            ADSManager.Instance.ShowRewardVideo(REWAREDTYPE.GETCOIN);
        }

    }
    /// <summary>
    /// 코인 관련 광고 성공시 
    /// </summary>
    public void ADSSuccessGetCoin()
    {
        // Touches stay blocked until CoinAdCorou ends, about 30 × 0.03 s of real time later. The
        // int overload of Random.Range excludes its maximum, so the reward is 250 to 349.
        TouchBlockOn();
        PlayerInfo.Instance.GetADCoin(UnityEngine.Random.Range(250, 350));
        CoinButtonOff();
        StartCoroutine(CoinAdCorou());
        AudioManager.Instance.PlaySFX("ui_inapp_getcoin");
    }
    /// <summary>
    /// 코인 얻는 버튼 못누르게 처리
    /// </summary>
    void CoinButtonOff()
    {
        // Any running tween on the button is stopped and its scale reset; only the Button
        // component is disabled and its image greyed, so the object stays visible.
        coinButton.transform.DOKill();
        coinButton.transform.localScale = Vector3.one;

        coinButton.enabled = false;
        Image coinImage = coinButton.GetComponent<Image>();
        if (coinImage)
        {
            coinImage.color = new Color(0.5f, 0.5f, 0.5f);
        }
    }
    /// <summary>
    /// Called by IapManager through the delegate set in Start; it does not turn the touch block on,
    /// but the coroutine still turns it off at the end.
    /// </summary>
    public void CoinBuySuccess()
    {
        StartCoroutine(CoinAdCorou());
    }
    IEnumerator CoinAdCorou()
    {
        for (int i = 0; i < 30; i++)
        {
            // Coins are parented to the score screen and placed at random within ±600 by ±1000
            // anchor units, one every 0.03 s of real time; this class never destroys them.
            GameObject newObj = Instantiate(coinUISrc, scoreSceneObj.transform);
            RectTransform rectTrans = newObj.transform as RectTransform;
            rectTrans.anchoredPosition3D = new Vector3(UnityEngine.Random.Range(-600.0f, 600.0f), UnityEngine.Random.Range(-1000.0f, 1000.0f), 0);
            rectTrans.localScale = Vector3.one;
            yield return new WaitForSecondsRealtime(0.03f);
        }
        TouchBlockOff();
    }

    /// <summary>
    /// 리워드 비디오 광고를 끝까지 시청했으면 호출
    /// </summary>
    public void ShowAdAndOneMore()
    {
        // Restarting after the rewarded video is left entirely to GameManager.
        GameManager.Instance.OneMoreReset();
    }
    /// <summary>
    /// 버튼 클릭 사운드 구염용
    /// </summary>
    public void AudioManagerButtonClickSound()
    {
        AudioManager.Instance.ButtonClick();
    }
    /// <summary>
    /// 튜토리얼 확인하고 킴
    /// </summary>
    private void TutorialCheck()
    {
        // The tutorial is marked as watched when it first opens, not when it closes. tutorialObj
        // is not null-checked here, unlike in TutorialOpen.
        if (!PlayerInfo.Instance.isWatchedTutorial)
        {
            PlayerInfo.Instance.WatchTutorial();
            tutorialObj.SetActive(true);
        }
        else
        {
            tutorialObj.SetActive(false);
        }

    }
    /// <summary>
    /// 튜토리얼 보는 버튼 눌렀을시 
    /// </summary>
    public void TutorialOpen()
    {
        if (tutorialObj != null)
        {
            tutorialObj.SetActive(true);
        }
        AudioManagerButtonClickSound();
    }
}
