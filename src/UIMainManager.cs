/*
 * Runs the main menu. Awake sets up audio, frame rate and back-key handling; Start then either
 * jumps straight into the game scene when a save exists or offers the cross-promotion popup. Play
 * and Back swap the main and character-select panels behind a black fade, and they also switch
 * what Escape does between quitting and returning. The class also drives the settings drawer
 * animation, the sound and music toggles kept in PlayerInfo, and a coin burst after a successful
 * in-app coin purchase.
 */
using DG.Tweening;

using TheNextFlow.UnityPlugins;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using UnityEngine.Purchasing;

using System;
using System.Collections;

public class UIMainManager : MonoBehaviour
{
	/// <summary>
	/// Set in Awake with no guard, so the most recently awakened menu replaces any earlier one; the
	/// setter is empty.
	/// </summary>
	static public UIMainManager Instance { get { return sInstance; } private set { } }
	static private UIMainManager sInstance = null;

	[Header("Main")]
	[SerializeField] private GameObject mainObject = null;

	[Header("CharacterSelect")]
	[SerializeField] private GameObject characterSelectObject = null;

	[SerializeField] private GameObject touchBlockObj = null;

	[SerializeField]
	private GameObject loadingBlockObj = null;

	[SerializeField]
	private MainSceneChange msc;

	[SerializeField]
	private RectTransform settingBoxTrans = null;
	[SerializeField]
	private RectTransform settingIcon = null;

    public GameObject ratePopupObj;

    [Header("setting")]
	public GameObject soundOn;
	public GameObject soundOff;
	public GameObject musicOn;
	public GameObject musicOff;

	/// <summary>
	/// Update invokes it on Escape; it holds MobileNativePopup on the main panel and Back on the
	/// character-select panel.
	/// </summary>
	public System.Action backButtonAction = null;

	/// <summary>
	/// Tells SettingButton whether to expand or collapse the drawer on the next press.
	/// </summary>
	private bool isSettingOn = false;

	[SerializeField] private Image restoreImage;
	[SerializeField] private Image creditImage;
	[SerializeField] private Image sfxImage;
	[SerializeField] private Image sfxImage2;
	[SerializeField] private Image bgmImage;
	[SerializeField] private Image bgmImage2;

    public Image blackScreen;

    public GameObject coinUISrc;
    public Transform coinParentTrans;

    #region MonoBehaviour CallBacks

    private void Awake()
	{
		sInstance = this;
		TouchBlockOff();
		LoadingBlockOff();

		AudioManager.Instance.SFXStop();
		Application.targetFrameRate = 60;
		Time.timeScale = 1.0f;
		backButtonAction = MobileNativePopup;

		// Applying the saved music state here also starts or stops the background music.
		if (PlayerInfo.Instance.isMusicOn)
		{
			MusicOn();
		}
		else
		{
			MusicOff();
		}

        ShowRatePopupCheck();

		AudioManager.Instance.SetSFXPitch(1.0f);
	}

	private void OnEnable()
	{
		AudioManager.Instance.PlayBGM("main", 99);
	}

	private void Start()
	{
		if(characterSelectObject)
			characterSelectObject.SetActive(false);
        
        // These callbacks let a purchase show or clear the loading block and play the coin burst
        // on this menu.
        IapManager.Instance.buyCoinSuccess = BuyInappCoinSuccess;
        IapManager.Instance.loadingBlockOn = LoadingBlockOn;
        IapManager.Instance.loadingBlockOff = LoadingBlockOff;

        if(PlayerInfo.Instance.haveSavedFile)
		{
			StartCoroutine(AutoLoadGame());
		}
		else if (!Percent.CrossMarketingManager.DidShowed)
		{
			Percent.CrossMarketingManager.Instance.show();
		}
		
		TouchBlockOff();

		// SoundOn ends with ButtonClick, so this click runs on every start with sound enabled.
		if (PlayerInfo.Instance.isSoundOn)
		{
            SoundOn();
		}
		else
		{
            SoundOff();
		}
	}
    /// <summary>
    /// Waits one frame, shows the loading block, then waits another frame so the block can be drawn
    /// before the game scene loads.
    /// </summary>
    IEnumerator AutoLoadGame()
    {
        yield return null;
        LoadingBlockOn();

        yield return null;
        SceneManager.LoadScene("GameScene");
    }
    #endregion
    /// <summary>
    /// Returns to the main panel only when the IAP manager's restore check returns true.
    /// </summary>
    public void RestoreCheck()
    {	
		if(IapManager.Instance.RestoreCheck())
		{
			Back();
		}
    }
    #region Scene Move
    public void Play()
	{
		if (msc != null)
		{
			StartCoroutine(PlayCoroutine());
            AudioManager.Instance.PlaySFX("ui_gamestart");
		}
	}
    /// <summary>
    /// The rate popup shows only when PlayerInfo allows it and it has not been watched; it is
    /// marked watched at once, so it appears a single time, and every other case hides it.
    /// </summary>
    void ShowRatePopupCheck()
    {
        if (PlayerInfo.Instance.isCanShowRatePopupWatch)
        {
            if (!PlayerInfo.Instance.isRatePopWatched)
            {
                if (ratePopupObj)
                {
                    ratePopupObj.SetActive(true);
                    PlayerInfo.Instance.WatchRatePopup();
                }

            }
            else
            {
                if (ratePopupObj)
                {
                    ratePopupObj.SetActive(false);
                }
            }
        }
        else
        {
            if (ratePopupObj)
            {
                ratePopupObj.SetActive(false);
            }
        }
    }
    /// <summary>
    /// Fades blackScreen to opaque over 0.3 s in unscaled time, swaps the panels while hidden, then
    /// fades back and disables the overlay on completion; with no blackScreen assigned nothing
    /// changes, including backButtonAction.
    /// </summary>
    IEnumerator PlayCoroutine()
	{
        if (blackScreen != null)
        {
            blackScreen.gameObject.SetActive(true);
            blackScreen.DOColor(Color.black, 0.3f).SetUpdate(true);

            yield return new WaitForSecondsRealtime(0.3f);
            if (mainObject)
                mainObject.SetActive(false);
            if (characterSelectObject)
                characterSelectObject.SetActive(true);
            blackScreen.DOColor(new Color(0, 0, 0, 0), 0.3f).SetUpdate(true).OnComplete(() => { blackScreen.gameObject.SetActive(false); });

            backButtonAction = Back;
        }
    }
    public void Back()
	{
		AudioManager.Instance.ButtonClick();
		StartCoroutine(BackCoroutine());
	}
	IEnumerator BackCoroutine()
	{
        // Mirrors PlayCoroutine in reverse, also clearing the touch block and restoring the quit
        // dialog as the Escape action.
        if (blackScreen != null)
        {
            blackScreen.gameObject.SetActive(true);
            blackScreen.DOColor(Color.black, 0.3f).SetUpdate(true);

            yield return new WaitForSecondsRealtime(0.3f);
            if (mainObject)
                mainObject.SetActive(true);
            if (characterSelectObject)
                characterSelectObject.SetActive(false);
            blackScreen.DOColor(new Color(0, 0, 0, 0), 0.3f).SetUpdate(true).OnComplete(() => { blackScreen.gameObject.SetActive(false); });

            TouchBlockOff();

            backButtonAction = MobileNativePopup;
        }
    }
    /// <summary>
    /// Opens a native two-button dialog; the first callback does nothing and the second quits the
    /// application.
    /// </summary>
    private void MobileNativePopup()
	{
		AudioManager.Instance.ButtonClick();
		MobileNativePopups.OpenAlertDialog(string.Empty, "Are you Brick Slayer?", "Yes", "No",
			() =>
			{
			},
			() =>
			{
				Application.Quit();
			});
	}

	private void Update()
	{
		if (Input.GetKeyDown(KeyCode.Escape))
		{
			if (backButtonAction != null)
				backButtonAction();
		}
	}
    #endregion
    public void TouchBlockOn()
	{
		if (touchBlockObj)
		{
			touchBlockObj.SetActive(true);
		}
	}

	public void TouchBlockOff()
	{
		if (touchBlockObj)
		{
			touchBlockObj.SetActive(false);
		}
	}

	public void LoadingBlockOn()
	{
		if (loadingBlockObj)
		{
			loadingBlockObj.SetActive(true);
		}
	}
	public void LoadingBlockOff()
	{
		if (loadingBlockObj)
		{
			loadingBlockObj.SetActive(false);
		}
	}
	/// <summary>
	/// Loads the game scene one frame after the call rather than inside the calling handler.
	/// </summary>
	public void LoadGameScene()
	{
		StartCoroutine(LoadGameSceneCoroutine());
	}
	IEnumerator LoadGameSceneCoroutine()
	{
		yield return null;
		SceneManager.LoadScene("GameScene");
	}
	public void SettingButton()
	{
        AudioManager.Instance.PlaySFX("ui_setting");
		if (!isSettingOn)
		{
			if(settingIcon != null)
			{
				// Killing the icon's running tween first keeps a quick second press from leaving
				// two rotations competing.
				settingIcon.DOKill(false);
				settingIcon.DOLocalRotateQuaternion(Quaternion.Euler(0, 0, 180.0f), 0.5f);
			}
			// Opens the drawer to 656 high (50 plus 606) and fades its images in one after another
			// at 0.1 s steps.
			settingBoxTrans.DOSizeDelta(new Vector2(250, 50 + 606), 0.5f).SetUpdate(true);
			isSettingOn = true;

            restoreImage.color = new Color(1.0f, 1.0f, 1.0f, 0.0f);
            creditImage.color = new Color(1.0f, 1.0f, 1.0f, 0.0f);
            sfxImage.color = new Color(1.0f, 1.0f, 1.0f, 0.0f);
            sfxImage2.color = new Color(1.0f, 1.0f, 1.0f, 0.0f);
            bgmImage.color = new Color(1.0f, 1.0f, 1.0f, 0.0f);
            bgmImage2.color = new Color(1.0f, 1.0f, 1.0f, 0.0f);

            restoreImage.DOColor(Color.white, 0.2f);
            creditImage.DOColor(Color.white, 0.2f).SetDelay(0.1f);
            sfxImage.DOColor(Color.white, 0.2f).SetDelay(0.2f);
            sfxImage2.DOColor(Color.white, 0.2f).SetDelay(0.2f);
            bgmImage.DOColor(Color.white, 0.2f).SetDelay(0.3f);
            bgmImage2.DOColor(Color.white, 0.2f).SetDelay(0.3f);
        }
		else
		{
            if (settingIcon != null)
            {
                settingIcon.DOKill(false);
                settingIcon.DOLocalRotateQuaternion(Quaternion.Euler(0, 0, 0), 0.5f);
            }
            // Closing shrinks the drawer back to 50 and fades the images out in reverse order,
            // bgmImage first and restoreImage last at 0.15 s.
            settingBoxTrans.DOSizeDelta(new Vector2(250, 50), 0.5f);
			isSettingOn = false;

            restoreImage.color = Color.white;
            creditImage.color = Color.white;
            sfxImage.color = Color.white;
            bgmImage.color = Color.white;

            restoreImage.DOColor(new Color(1.0f, 1.0f, 1.0f, 0.0f), 0.1f).SetDelay(0.15f);
            creditImage.DOColor(new Color(1.0f, 1.0f, 1.0f, 0.0f), 0.1f).SetDelay(0.10f);
            sfxImage.DOColor(new Color(1.0f, 1.0f, 1.0f, 0.0f), 0.1f).SetDelay(0.05f);
            bgmImage.DOColor(new Color(1.0f, 1.0f, 1.0f, 0.0f), 0.05f);
        }
	}
	
	/// <summary>
	/// The soundOn object is shown only while sound is off and soundOff only while it is on; the
	/// music pair follows the same pattern.
	/// </summary>
	public void SoundOn()
	{
		PlayerInfo.Instance.SoundOn();

		if (soundOn)
			soundOn.SetActive(false);
		if (soundOff)
			soundOff.SetActive(true);

		AudioManager.Instance.SFXStart();
		AudioManager.Instance.ButtonClick();
	}
	public void SoundOff()
	{
		PlayerInfo.Instance.SoundOff();

		if (soundOn)
			soundOn.SetActive(true);
		if (soundOff)
			soundOff.SetActive(false);

		AudioManager.Instance.SFXStop();
	}
	public void MusicOn()
	{
		PlayerInfo.Instance.MusicOn();

		if (musicOn)
			musicOn.SetActive(false);
		if (musicOff)
			musicOff.SetActive(true);

		AudioManager.Instance.BGMStart();
		AudioManager.Instance.PlayBGM("main", 99);
	}
	public void MusicOff()
	{
		PlayerInfo.Instance.MusicOff();

		if (musicOn)
			musicOn.SetActive(true);
		if (musicOff)
			musicOff.SetActive(false);

		AudioManager.Instance.BGMStop();
	}


    public void BuyInappCoinSuccess()
    {
        StartCoroutine(CoinAdCorou());
    }
    /// <summary>
    /// Spawns 30 coins at random anchored positions within 600 horizontally and 1000 vertically of
    /// the parent's anchor, 0.03 s apart in unscaled time, so the burst takes about 0.9 s.
    /// </summary>
    IEnumerator CoinAdCorou()
    {
        for(int i=0;i<30;i++)
        {
            GameObject newObj = Instantiate(coinUISrc, coinParentTrans);
            RectTransform rectTrans = newObj.transform as RectTransform;
            rectTrans.anchoredPosition3D = new Vector3(UnityEngine.Random.Range(-600f, 600f), UnityEngine.Random.Range(-1000f, 1000f), 0);
            rectTrans.localScale = Vector3.one;
            yield return new WaitForSecondsRealtime(0.03f);
        }
    }


    public void AudioManagerButtonClickSound() { AudioManager.Instance.ButtonClick(); }

    public void OpenFaceBook()
    {
        Application.OpenURL("https://www.facebook.com/examplestudio");
    }
    public void OpenRate()
    {
        Application.OpenURL("market://details?id=com.examplestudio.brickslayers");
    }

    public void Restore()
    {
		Back();
    }
}
