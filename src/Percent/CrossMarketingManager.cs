/*
 * Drives a cross-promotion popup that survives scene loads. Awake, given a serialized id, creates
 * the data, texture and click-report components and requests marketing data; a successful load
 * starts texture loading. show may be called before textures arrive: it records the current level,
 * and onTextureLoad shows the popup later only if that level is still current. A PlayerPrefs
 * countdown blocks showing until enough initializations have passed. Clicks open store URLs and
 * report the id, and hideAndDestroy removes the whole root object.
 */
using UnityEngine;
using UnityEngine.Events;

namespace Percent
{
	public class CrossMarketingManager : MonoBehaviour
	{
		[Header("Cross Marketing v1.0.4", order = 2)]
		[Header("Example Studio", order = 0)]
		[Space(-10, order = 1)]
		[Space(10, order = 3)]
		[Tooltip("enable info log")]
		public bool debug = true;

		[HideInInspector]
		public bool isShowing = false;

		[HideInInspector]
		public UnityAction onShow = null;

		[HideInInspector]
		public UnityAction onClose = null;

		[HideInInspector]
		public UnityAction onDestroy = null;

		[HideInInspector]
		public UnityAction onLoadDataSuccess = null;

		[HideInInspector]
		public UnityAction onLoadDataFail = null;
        
		[SerializeField]
		private int id = -1;
		private int levelOfCallShow = -1;
		private int currentLevel = -2;
		private int cacheFrameRate = 60;
		private static bool didShowed = false;
		private bool isTextureLoad = false;
		private bool animationMode = true;

		private AnimationManager animManager = null;
		private MarketingDataLoader maketingDataLoader = null;
		private TextureLoader textureLoader = null;
		private ClickReporter clickReporter = null;
		private ViewManager viewManager = null;

		private const int VALUE_ANIMATION_REQUIRED_FPS = 50;
		private const int VALUE_SHOW_POPUP_AFTER_RETENSION = 5;
		private const string PREF_SHOW_POPUP_AFTER_RETENSION = "ShowAfterRetension";

		/// <summary>
		/// Returns the cached instance, else one found in the scene, else a new component on a
		/// fresh GameObject; that new component keeps id at -1, so its Awake only logs an error and
		/// it never loads data.
		/// </summary>
		public static CrossMarketingManager Instance
		{
			get
			{
				if(instance == null)
				{
					var found = FindObjectOfType(typeof(CrossMarketingManager)) as CrossMarketingManager;

					if (found != null)
						instance = found.GetComponent<CrossMarketingManager>();

					if (instance == null)
					{
						var container = new GameObject();
						container.name = "@ExampleStudioCrossMarketing";
						instance = container.AddComponent(typeof(CrossMarketingManager)) as CrossMarketingManager;
					}
				}

				return instance;
			}
		}
        
		public static bool DidShowed
		{
			get { return didShowed; }
		}

		public void show()
		{
			if(!isRetensionEnoughToShow())
				return;

			// The retention check comes first, so a blocked call is not remembered; without loaded
			// textures the call only records the level for onTextureLoad.
			levelOfCallShow = currentLevel;

			if(!isTextureLoad)
				return;

			viewManager.showTexture();
			playShowAnimation();

			didShowed = true;
			isShowing = true;

			if(onShow != null)
				onShow();
		}

		private bool isRetensionEnoughToShow()
		{
			if(getwillShowAfterRetensionPref() <= 0)
				return true;

			return false;
		}

		/// <summary>
		/// Seeds the countdown at 5 on first read; isRetensionEnoughToShow allows showing once it
		/// reaches zero or below.
		/// </summary>
		private int getwillShowAfterRetensionPref()
		{
			if (!PlayerPrefs.HasKey(PREF_SHOW_POPUP_AFTER_RETENSION))
				PlayerPrefs.SetInt(PREF_SHOW_POPUP_AFTER_RETENSION, VALUE_SHOW_POPUP_AFTER_RETENSION);

			return PlayerPrefs.GetInt(PREF_SHOW_POPUP_AFTER_RETENSION);
		}

		private static CrossMarketingManager instance = null;

		private void playShowAnimation()
		{
			// Frame rate is estimated from the last frame: deltaTime 0.02 s gives 50 and animates,
			// while anything slower jumps to the end state and clears animationMode, which also
			// makes hideAndDestroy skip its hide animation.
			var currentFPS = 1f / Time.deltaTime;
			if (currentFPS >= VALUE_ANIMATION_REQUIRED_FPS)
			{
				// The previous target is cached so OnDestroy can restore it when the animated
				// popup was showing.
				cacheFrameRate = Application.targetFrameRate;
				Application.targetFrameRate = 60;
				animManager.playShowAnimation();
			}
			else
			{
				animationMode = false;
				animManager.showAnimationToEnd();
				Logger.info("Showing animation is skip cause of low FPS");
			}
		}

		public void hideAndDestroy()
		{
			if(isShowing)
			{
				if (animationMode)
					animManager.playHideAnimation();
				else
					animManager.hideAnimationToEnd();

				if (onClose != null)
					onClose();

				viewManager.enableNonCrossMarketingUI();
			}

			// The root is destroyed 2 s later in every case, including when nothing was showing or
			// data failed to load.
			Destroy(transform.root.gameObject, 2f);
		}

		/// <summary>
		/// Each click handler opens the store URL of one loaded entry and reports its gameId with
		/// this id; all index marketingDatas directly, so data must be loaded first.
		/// </summary>
		public void onMainImageClick()
		{
			goMarket(maketingDataLoader.marketingDatas[MarketingDataLoader.DATA_MAIN].storeUrl);
			clickReporter.report(id, maketingDataLoader.marketingDatas[MarketingDataLoader.DATA_MAIN].gameId);
		}

		public void onFirstSubImageClick()
		{
			goMarket(maketingDataLoader.marketingDatas[MarketingDataLoader.DATA_SUB_FIRST].storeUrl);
			clickReporter.report(id, maketingDataLoader.marketingDatas[MarketingDataLoader.DATA_SUB_FIRST].gameId);
		}

		public void onSecondSubImageClick()
		{
			goMarket(maketingDataLoader.marketingDatas[MarketingDataLoader.DATA_SUB_SECOND].storeUrl);
			clickReporter.report(id, maketingDataLoader.marketingDatas[MarketingDataLoader.DATA_SUB_SECOND].gameId);
		}

		public void onThirdSubImageClick()
		{
			goMarket(maketingDataLoader.marketingDatas[MarketingDataLoader.DATA_SUB_THIRD].storeUrl);
			clickReporter.report(id, maketingDataLoader.marketingDatas[MarketingDataLoader.DATA_SUB_THIRD].gameId);
		}

		public void onFourthSubImageClick()
		{
			goMarket(maketingDataLoader.marketingDatas[MarketingDataLoader.DATA_SUB_FOURTH].storeUrl);
			clickReporter.report(id, maketingDataLoader.marketingDatas[MarketingDataLoader.DATA_SUB_FOURTH].gameId);
		}

		private void goMarket(string marketUrl)
		{
			Application.OpenURL(marketUrl);
		}

		private void Awake()
		{
			if(didCrossMarketingIDSet())
			{
				initialize();
				maketingDataLoader.requestMarketingData(id, onMarketingDataLoad);
			}
			else
			{
				Logger.error("Need to set cross marketing ID!!");
			}
		}

		private bool didCrossMarketingIDSet()
		{
			if (id.Equals(-1))
				return false;
			return true;
		}

		private void initialize()
		{
			// An existing instance is kept, so the first manager to initialize stays the one
			// Instance returns.
			if (instance == null)
				instance = this;

			Logger.isDebugMode = debug;
			// The root persists across scene loads; OnLevelWasLoaded then keeps currentLevel up to
			// date for the scene check in onTextureLoad.
			DontDestroyOnLoad(transform.root.gameObject);

			animManager = GetComponentInChildren<AnimationManager>();

			maketingDataLoader 	= gameObject.AddComponent<MarketingDataLoader>();
			textureLoader 		= gameObject.AddComponent<TextureLoader>();
			clickReporter 		= gameObject.AddComponent<ClickReporter>();

			viewManager = GetComponentInChildren<ViewManager>();

			if (!isRetensionEnoughToShow())
				decreaseShowAfterRetensionPref();

			Logger.info("initialize..");
		}

		/// <summary>
		/// Runs from initialize while the countdown is above zero: the first run seeds 5 and stores
		/// 4, so the fifth initialization stores 0 and show passes from then on.
		/// </summary>
		private void decreaseShowAfterRetensionPref()
		{
			if (!PlayerPrefs.HasKey(PREF_SHOW_POPUP_AFTER_RETENSION))
				PlayerPrefs.SetInt(PREF_SHOW_POPUP_AFTER_RETENSION, VALUE_SHOW_POPUP_AFTER_RETENSION);

			var decreased = PlayerPrefs.GetInt(PREF_SHOW_POPUP_AFTER_RETENSION) - 1;

			Logger.info("Cross marketing pop up will be showed after " + decreased + " retension.");
			PlayerPrefs.SetInt(PREF_SHOW_POPUP_AFTER_RETENSION, decreased);
		}

		internal void onMarketingDataLoad(bool isSuccess)
		{
			if (isSuccess)
			{
				textureLoader.loadImageTexture(maketingDataLoader.json, maketingDataLoader.marketingDatas, onTextureLoad);
			}
			else
			{
				if (onLoadDataFail != null)
					onLoadDataFail();

				Logger.error("Could NOT Load Marketing Data. Auto destory module.");
				this.hideAndDestroy();
			}
		}

		internal void onTextureLoad(bool isSuccess)
		{
			if (isSuccess)
			{
				isTextureLoad = true;

				if (onLoadDataSuccess != null)
					onLoadDataSuccess();

				// A show requested earlier is replayed only if no other level has loaded since the
				// call.
				if (didCalledShow())
					if (isCurrentSceneSameWithCallingShowScene())
						show();
			}
			else
			{
				if (onLoadDataFail != null)
					onLoadDataFail();

				Logger.error("Load all texture fail. Auto destory module.");
				this.hideAndDestroy();
			}
		}

		private bool didCalledShow()
		{
			if (levelOfCallShow.Equals(-1))
				return false;
			return true;
		}

		private bool isCurrentSceneSameWithCallingShowScene()
		{
			if (levelOfCallShow.Equals(currentLevel))
				return true;
			return false;
		}

		private void OnLevelWasLoaded(int level)
		{
			currentLevel = level;
		}

		private void OnDestroy()
		{
			if(animationMode && isShowing)
				Application.targetFrameRate = cacheFrameRate;

			if (onDestroy != null)
				onDestroy();
		}
	}
}
