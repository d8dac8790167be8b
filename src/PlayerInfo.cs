/*
 * Keeps the player's persistent profile in one scene-surviving object: the selected character and
 * skin, high score, coins, owned characters and skins, sound settings, and a mid-run snapshot for
 * continuing after a stage clear. Awake loads everything from ObscuredPrefs once. After that, the
 * public methods change the in-memory value and write it back under its key. Coin is the live
 * balance, while the stored COIN value stays at the last committed balance until SaveScore,
 * StageClearSaveNowState or the ad-coin coroutine writes it. The gap between them tells how many
 * coins were earned, and that amount feeds TotalCoin. StageClearSaveNowState and StageSavedLoad
 * write and read the same run keys, in the same slot order.
 */
using UnityEngine;
using System.Collections.Generic;
using CodeStage.AntiCheat.ObscuredTypes;
using System.Collections;

public class PlayerInfo : MonoBehaviour
{
    public static PlayerInfo Instance
    {
        get => sInstance;
        private set { }
    }
    /// <summary>
    /// Set by the first Awake; copies created in later scenes destroy themselves and leave it
    /// unchanged.
    /// </summary>
    static PlayerInfo sInstance = null;

    /// <summary>
    /// Pref keys. CHARACTER and SKIN are prefixes: an index number is appended, so "charactertype"
    /// + 3 holds the owned flag for character index 3.
    /// </summary>
    const string SELECTEDCHARACTER = "selectedCharacter";
    const string SELECTEDSKIN = "selectedSkin";
    const string CHARACTER = "charactertype";
    const string SKIN = "skintype";
    const string TOTALGETCOIN = "totalgetcoin";
    const string COIN = "coin";
    const string HIGHSCORE = "highScore";
    const string SOUNDKEY = "sound";
    const string MUSICKEY = "music";
    const string GAMEOVERCOUNT = "gameOverCount";
    const string WATCHEDTUTORIAL = "watchedTutorial";

    public CHARACTERTYPE SelectedCharacter { get; private set; }
    public SKINTYPE SelectedSkin { get; private set; }
    public ObscuredInt HighScore { get; private set; }
    public ObscuredInt Coin { get; private set; }
    public ObscuredInt TotalCoin { get; private set; }

    public bool isBgmOn { get; private set; }
    public bool isSfxOn { get; private set; }
    /// <summary>
    /// Built in Awake from the per-index owned flags, and extended by BuyCharacter or BuySkin.
    /// Ownership checks read these lists, not the prefs.
    /// </summary>
    public List<CHARACTERTYPE> myHaveCharacterList;
    public List<SKINTYPE> myHaveSkinList;

    public bool isRatePopWatched;
    public bool isCanShowRatePopupWatch;
    public bool isWatchedTutorial;
    public bool isDestroyAll;
    public bool haveSavedFile;

    // Save Game Play State (Stage Clear)
    const string CHARACTERCOUNT = "characterCount";
    /// <summary>
    /// One type, HP ratio and skill cooldown key per party slot. Up to three slots are written,
    /// gated by the stored character count.
    /// </summary>
    const string CHARACTERTYPE01 = "characterType01";
    const string CHARACTERTYPE01_HP = "characterType01hp";
    const string CHARACTERTYPE01_SKILLAMOUNT = "characterType01skillAmount";
    const string CHARACTERTYPE02 = "characterType02";
    const string CHARACTERTYPE02_HP = "characterType02hp";
    const string CHARACTERTYPE02_SKILLAMOUNT = "characterType02skillAmount";
    const string CHARACTERTYPE03 = "characterType03";
    const string CHARACTERTYPE03_HP = "characterType03hp";
    const string CHARACTERTYPE03_SKILLAMOUNT = "characterType03skillAmount";
    
    const string SAVEDSCORE = "savedScore";
    const string SAVEDBLOCKNUMBER = "savedBlockNumber";
    const string SAVEDENEMYTYPE = "savedEnemyType";
    const string SAVEDPHYSICSDAMAGE = "savedPhysicsDamage";
    const string SAVEDMAGICDAMAGE = "savedMagicDamage";
    const string SAVEDBALLCOUNT = "savedBallCount";
    const string SAVEDBALLDAMAGE = "savedBallDamage";
    const string SAVEDUSEDONEMORE = "savedUsedOneMore";
    const string HAVESAVEDFILE = "haveSavedFile";
    const string SAVEDBALLTYPECOUNT = "haveBallTypeCount";
    const string SAVEDBALLTYPE = "haveBallType";

    /// <summary>
    /// Run once when the ad-coin animation finishes, then cleared, so each assignment fires at most
    /// once.
    /// </summary>
    public System.Action adGetOverAction;
    void Awake()
    {
        Application.targetFrameRate = 60;
        // Only the first instance registers. Any duplicate is destroyed and returns before
        // loading, so prefs are read once per app run.
        if (sInstance == null)
        {
            sInstance = this;
            DontDestroyOnLoad(this.gameObject);
        }
        else
        {
            Destroy(this.gameObject);
            return;
        }

        // Wipes every stored pref before anything is read, so all values below fall back to their
        // defaults.
        if(isDestroyAll == true)
        {
            ObscuredPrefs.DeleteAll();
        }

        SelectedCharacter = (CHARACTERTYPE)ObscuredPrefs.GetInt(SELECTEDCHARACTER, 0);
        SelectedSkin = (SKINTYPE)ObscuredPrefs.GetInt(SELECTEDSKIN, 0);
        HighScore = ObscuredPrefs.GetInt(HIGHSCORE, 0);
        TotalCoin = ObscuredPrefs.GetInt(TOTALGETCOIN, 0);

        myHaveCharacterList = new List<CHARACTERTYPE>();
        myHaveSkinList = new List<SKINTYPE>();

        haveSavedFile = ObscuredPrefs.GetBool(HAVESAVEDFILE, false);
        isWatchedTutorial = ObscuredPrefs.GetBool(WATCHEDTUTORIAL, false);
        // A new profile with no stored coin balance starts at 111.
        Coin = ObscuredPrefs.GetInt(COIN, 111);

        // Written on every launch, so character indices 0, 1 and 2 are always owned.
        ObscuredPrefs.SetBool(CHARACTER + 0, true);
        ObscuredPrefs.SetBool(CHARACTER + 1, true);
        ObscuredPrefs.SetBool(CHARACTER + 2, true);

        // Each index from 0 up to CHARACTERTYPE_END is checked against both the character flag and
        // the skin flag under the same number.
        for (int i = 0; i < (int)CHARACTERTYPE.CHARACTERTYPE_END; ++i)
        {
            if (ObscuredPrefs.GetBool(CHARACTER + i, false))
            {
                myHaveCharacterList.Add((CHARACTERTYPE)i);
                Debug.Log("i have " + (CHARACTERTYPE)i); 
            }
            if (ObscuredPrefs.GetBool(SKIN + i, false))
            {
                myHaveSkinList.Add((SKINTYPE)i);
            }
        }


        isMusicOn = ObscuredPrefs.GetBool(MUSICKEY, true);
        isSoundOn = ObscuredPrefs.GetBool(SOUNDKEY, true);
        isRatePopWatched = ObscuredPrefs.GetBool("ratePopup", false);
    }

    /// <summary>
    /// Records for good that the rate popup was seen.
    /// </summary>
    public void WatchRatePopup()
    {
        isRatePopWatched = true;
        ObscuredPrefs.SetBool("ratePopup", isRatePopWatched);
    }

    public void WatchTutorial()
    {
        isWatchedTutorial = true;
        ObscuredPrefs.SetBool(WATCHEDTUTORIAL, isWatchedTutorial);
    }
    /// <summary>
    /// Counts down a stored counter that starts at 4. Calls one to three store 3, 2 and 1 and
    /// return with the flag false. The fourth call computes 0 and sets the flag. It does not store
    /// that 0, so the 1 stays, and every later call also sets the flag.
    /// </summary>
    public void GameStartCountUp()
    {
        int tmp = ObscuredPrefs.GetInt("gameStartCountUp", 4);
        tmp--;
        if (tmp <= 0)
        {
            isCanShowRatePopupWatch = true;
        }
        else
        {
            isCanShowRatePopupWatch = false;
            ObscuredPrefs.SetInt("gameStartCountUp", tmp);
        }
    }

    public bool isMusicOn { get; private set; }
    public bool isSoundOn { get; private set; }

    public void SoundOn()
    {
        isSoundOn = true;
        ObscuredPrefs.SetBool(SOUNDKEY, isSoundOn);
    }

    public void SoundOff()
    {
        isSoundOn = false;
        ObscuredPrefs.SetBool(SOUNDKEY, isSoundOn);
    }
    public void MusicOn()
    {
        isMusicOn = true;
        ObscuredPrefs.SetBool(MUSICKEY, isMusicOn);
    }

    public void MusicOff()
    {
        isMusicOn = false;
        ObscuredPrefs.SetBool(MUSICKEY, isMusicOn);
    }


    /// <summary>
    /// Commits the end-of-game state. The score replaces HighScore only if it is strictly higher,
    /// and only then is it reported to the leaderboard.
    /// </summary>
    public void SaveScore()
    {
        if (GameManager.Instance.SCORE > HighScore)
        {
            HighScore = GameManager.Instance.SCORE;
            ObscuredPrefs.SetInt(HIGHSCORE, HighScore);
            SocialPlatformManager.Instance.LeaderBoardReport(HighScore, 0);
        }

        // Coins earned since the last commit. For example, stored 100 and live 130 gives 30, which
        // is added to TotalCoin. A drop from spending gives zero or less, so TotalCoin is left
        // alone.
        int currentCoin = Coin - ObscuredPrefs.GetInt(COIN);
        if (currentCoin > 0)
        {
            TotalCoin += currentCoin;
            ObscuredPrefs.SetInt(TOTALGETCOIN, TotalCoin);
            SocialPlatformManager.Instance.TotalGetCoinCheck();
        }

        // Written after the difference is taken, so the next call measures only coins earned from
        // here on.
        ObscuredPrefs.SetInt(COIN, Coin);
        ObscuredPrefs.Save();
    }

    /// <summary>
    /// Spaces out coin ads with a stored counter that defaults to 1. The first call returns true
    /// and resets the counter to 4. The next three calls store 3, 2 and 1 and return false, and the
    /// fourth returns true again.
    /// </summary>
    public bool CheckIsTimeCoinADS()
    {
        bool isAdReady = false;
        int count = ObscuredPrefs.GetInt(GAMEOVERCOUNT, 1);
        count--;
        if (count <= 0)
        {
            ObscuredPrefs.SetInt(GAMEOVERCOUNT, 4);
            isAdReady = true;
        }
        else
        {
            ObscuredPrefs.SetInt(GAMEOVERCOUNT, count);
            isAdReady = false;
        }
        ObscuredPrefs.Save();
        return isAdReady;
    }

    public bool CheckUnLockCharacter(CHARACTERTYPE charType)
    {
        return myHaveCharacterList.Contains(charType);
    }

    public bool CheckUnLockSkin(SKINTYPE skinType)
    {
        return myHaveSkinList.Contains(skinType);
    }

    public void SelectCharacter(CHARACTERTYPE charType)
    {
        SelectedCharacter = charType;
        ObscuredPrefs.SetInt(SELECTEDCHARACTER, (int)SelectedCharacter);
        ObscuredPrefs.Save();
    }

    public void SelectSkin(SKINTYPE skinType)
    {
        SelectedSkin = skinType;
        ObscuredPrefs.SetInt(SELECTEDSKIN, (int)SelectedSkin);
    }

    /// <summary>
    /// Returns false and changes nothing if the character is already owned. Otherwise it sets the
    /// owned flag and adds the character to the list, so later CheckUnLockCharacter calls see it.
    /// </summary>
    public bool BuyCharacter(CHARACTERTYPE charType)
    {
        if (CheckUnLockCharacter(charType) == false)
        {
            ObscuredPrefs.SetBool(CHARACTER + (int)charType, true);
            myHaveCharacterList.Add(charType);
            SocialPlatformManager.Instance.CharacterHaveNumberCheck();
            return true;
        }
        return false;
    }

    /// <summary>
    /// Same rules as BuyCharacter, but it saves prefs right away and triggers no social check.
    /// </summary>
    public bool BuySkin(SKINTYPE skinType)
    {
        if (CheckUnLockSkin(skinType) == false)
        {
            ObscuredPrefs.SetBool(SKIN + (int)skinType, true);
            myHaveSkinList.Add(skinType);
            ObscuredPrefs.Save();
            return true;
        }
        return false;
    }

    /// <summary>
    /// Returns a fixed display name for each listed type, or an empty string for any other value.
    /// </summary>
    public string GetCharacterTypeText(CHARACTERTYPE charType)
    {
        switch (charType)
        {
            case CHARACTERTYPE.MAGE:
                return "魔法师";
            case CHARACTERTYPE.BERSERKER:
                return "狂战士";
            case CHARACTERTYPE.WARRIOR:
                return "勇士";
            case CHARACTERTYPE.ARCHER:
                return "弓箭手";
            case CHARACTERTYPE.HEALER:
                return "牧师";
            case CHARACTERTYPE.THIEF:
                return "盗贼";
            case CHARACTERTYPE.GRIMREAPER:
                return "死神";
            case CHARACTERTYPE.JOKER:
                return "小丑";
            case CHARACTERTYPE.NECRO:
                return "巫师";
            case CHARACTERTYPE.BABARIAN:
                return "野蛮人";
            case CHARACTERTYPE.DRUID:
                return "德鲁伊";
            case CHARACTERTYPE.ELEMENTALMASTER:
                return "弧光法师";
            case CHARACTERTYPE.MAGEWARRIOR:
                return "魔法骑士";
            case CHARACTERTYPE.MUSICIAN:
                return "琴师";
            case CHARACTERTYPE.FIGHTER:
                return "战士";
            default:
                return string.Empty;
        }
    }

    /// <summary>
    /// Snapshots the running game so it can be resumed. The party is written slot by slot, using
    /// the live characterList count to decide whether slots two and three are written.
    /// </summary>
    public void StageClearSaveNowState()
    {
        haveSavedFile = true;
        ObscuredPrefs.SetBool(HAVESAVEDFILE, haveSavedFile);
        // Slot one is written without a count check, so the party list must hold at least one
        // character here.
        int tmpCharacterCount = GameManager.Instance.characterBarGroup.characterList.Count;
        List<Character> tmpChar = GameManager.Instance.characterBarGroup.characterList;
        ObscuredPrefs.SetInt(CHARACTERCOUNT, tmpCharacterCount);
        ObscuredPrefs.SetInt(CHARACTERTYPE01, (int)tmpChar[0].myType);
        ObscuredPrefs.SetFloat(CHARACTERTYPE01_HP, tmpChar[0].HealthRatio());
        ObscuredPrefs.SetFloat(CHARACTERTYPE01_SKILLAMOUNT, tmpChar[0].skillCoolTime);
        if (tmpCharacterCount > 1)
        {
            ObscuredPrefs.SetInt(CHARACTERTYPE02, (int)tmpChar[1].myType);
            ObscuredPrefs.SetFloat(CHARACTERTYPE02_HP, tmpChar[1].HealthRatio());
            ObscuredPrefs.SetFloat(CHARACTERTYPE02_SKILLAMOUNT, tmpChar[1].skillCoolTime);
        }
        if (tmpCharacterCount > 2)
        {
            ObscuredPrefs.SetInt(CHARACTERTYPE03, (int)tmpChar[2].myType);
            ObscuredPrefs.SetFloat(CHARACTERTYPE03_HP, tmpChar[2].HealthRatio());
            ObscuredPrefs.SetFloat(CHARACTERTYPE03_SKILLAMOUNT, tmpChar[2].skillCoolTime);
        }
        ObscuredPrefs.SetInt(SAVEDSCORE, GameManager.Instance.SCORE);
        ObscuredPrefs.SetInt(SAVEDBLOCKNUMBER, BlockManager.Instance.blockNum);
        ObscuredPrefs.SetInt(SAVEDENEMYTYPE, (int)EnemyManager.Instance.spawnEnemyType);
        ObscuredPrefs.SetInt(SAVEDPHYSICSDAMAGE, GameManager.Instance.PHYSICSDAMAGEUP);
        ObscuredPrefs.SetInt(SAVEDMAGICDAMAGE, GameManager.Instance.MAGICDAMAGEUP);
        ObscuredPrefs.SetInt(SAVEDBALLCOUNT, GameManager.Instance.BALLCOUNT);
        ObscuredPrefs.SetInt(SAVEDBALLDAMAGE, GameManager.Instance.BALLDAMAGEUP);
        ObscuredPrefs.SetBool(SAVEDUSEDONEMORE, GameManager.Instance.isUsedOneMore);
        // The coins gained so far count now, as SaveScore counts only those gained after this save.
        TotalCoin += Mathf.Max(0, Coin - ObscuredPrefs.GetInt(COIN));
        ObscuredPrefs.SetInt(TOTALGETCOIN, TotalCoin);
        SocialPlatformManager.Instance.TotalGetCoinCheck();
        ObscuredPrefs.SetInt(COIN, Coin);
        ObscuredPrefs.Save();
    }
    public void GetCoin(int coin)
    {
        Coin += coin;
    }

    /// <summary>
    /// Returns false without touching the game when no snapshot flag is stored. Otherwise it
    /// rebuilds the run and returns true.
    /// </summary>
    public bool StageSavedLoad()
    {
        haveSavedFile = ObscuredPrefs.GetBool(HAVESAVEDFILE, false);
        if (haveSavedFile == false)
        {
            return false;
        }
        int tmpCharacterCount = ObscuredPrefs.GetInt(CHARACTERCOUNT, 0);
        int tmpScore = ObscuredPrefs.GetInt(SAVEDSCORE, 0);
        GameManager.Instance.SetScore(tmpScore);
        // The stage number is derived from the restored score, so the score is read first.
        StageManager.Instance.SetStageNumber(tmpScore);
        // Each slot's HP and cooldown are applied to characterList at that slot's index, so
        // characters must be added in slot order: one, then two, then three.
        GameManager.Instance.AddCharacter((CHARACTERTYPE)ObscuredPrefs.GetInt(CHARACTERTYPE01, 0));
        // Defaults, in case a slot key is missing: HP ratio 1 and cooldown 8.
        GameManager.Instance.characterBarGroup.characterList[0].health.SetHp(ObscuredPrefs.GetFloat(CHARACTERTYPE01_HP, 1f));
        GameManager.Instance.characterBarGroup.characterList[0].skillCoolTime = ObscuredPrefs.GetFloat(CHARACTERTYPE01_SKILLAMOUNT, 8f);
        if (tmpCharacterCount > 1)
        {
            GameManager.Instance.AddCharacter((CHARACTERTYPE)ObscuredPrefs.GetInt(CHARACTERTYPE02, 0));
            GameManager.Instance.characterBarGroup.characterList[1].health.SetHp(ObscuredPrefs.GetFloat(CHARACTERTYPE02_HP, 1f));
            GameManager.Instance.characterBarGroup.characterList[1].skillCoolTime = ObscuredPrefs.GetFloat(CHARACTERTYPE02_SKILLAMOUNT, 8f);
        }
        if (tmpCharacterCount > 2)
        {
            GameManager.Instance.AddCharacter((CHARACTERTYPE)ObscuredPrefs.GetInt(CHARACTERTYPE03, 0));
            GameManager.Instance.characterBarGroup.characterList[2].health.SetHp(ObscuredPrefs.GetFloat(CHARACTERTYPE03_HP, 1f));
            GameManager.Instance.characterBarGroup.characterList[2].skillCoolTime = ObscuredPrefs.GetFloat(CHARACTERTYPE03_SKILLAMOUNT, 8f);
        }
        BlockManager.Instance.Spawn(ObscuredPrefs.GetInt(SAVEDBLOCKNUMBER, 0));
        GameManager.Instance.PHYSICSDAMAGEUP = ObscuredPrefs.GetInt(SAVEDPHYSICSDAMAGE, 1);
        GameManager.Instance.MAGICDAMAGEUP = ObscuredPrefs.GetInt(SAVEDMAGICDAMAGE, 1);
        GameManager.Instance.BALLCOUNT = ObscuredPrefs.GetInt(SAVEDBALLCOUNT, 1);
        GameManager.Instance.BALLDAMAGEUP = ObscuredPrefs.GetInt(SAVEDBALLDAMAGE, 1);
        EnemyManager.Instance.SpawnEnemy((ENEMYTYPE)ObscuredPrefs.GetInt(SAVEDENEMYTYPE, 20));
        GameManager.Instance.isUsedOneMore = ObscuredPrefs.GetBool(SAVEDUSEDONEMORE, false);
        // Replaces the live balance with the committed one, so unsaved coins held in memory are
        // dropped and later differences start from the stored value.
        Coin = ObscuredPrefs.GetInt(COIN, 0);
        return true;
    }

    /// <summary>
    /// Only clears the flag. The run keys stay stored, but StageSavedLoad ignores them until the
    /// flag is set again.
    /// </summary>
    public void SavedFileDelete()
    {
        haveSavedFile = false;
        ObscuredPrefs.SetBool(HAVESAVEDFILE, haveSavedFile);
        ObscuredPrefs.Save();
    }

    public void GetADCoin(int coin)
    {
        AudioManager.Instance.PlaySFX("ui_inapp_getcoin");
        StartCoroutine(GetADCoinCoroutine(coin));
    }

    /// <summary>
    /// Adds the reward over one second so the balance counts up. Each frame adds the lerped target
    /// minus what has already been added. For example, with 100 coins at 0.25 s the lerp gives 25,
    /// so 25 is added; at 0.5 s it gives 50, so 25 more. The final frame at ratio 1 adds the rest,
    /// for exactly 100. Coins gained elsewhere during the animation are kept.
    /// </summary>
    IEnumerator GetADCoinCoroutine(int coin)
    {
        float totalTime = 0;
        float duration = 1;
        int nowCoin = 0;    // the part of the reward added so far, so coins gained meanwhile stay

        int targetCoin = coin;

        while (true)
        {
            // Unscaled time, so the count-up still runs while Time.timeScale is zero.
            totalTime += Time.unscaledDeltaTime;
            float ratio = Mathf.Clamp01(totalTime / duration);
            int addCoin = (int)Mathf.Lerp(0, targetCoin, ratio) - nowCoin;
            Coin += addCoin;
            nowCoin += addCoin;
            if (ratio >= 1)
            {
                // Commits the balance directly, so the ad coins are not counted toward TotalCoin
                // by a later SaveScore.
                ObscuredPrefs.SetInt(COIN, Coin);
                if(adGetOverAction != null)
                {
                    adGetOverAction();
                    adGetOverAction = null;
                }
                ObscuredPrefs.Save();
                yield break;
            }
            yield return null;
        }
    }
}
