/*
 * Connects the game to Google Play Games for achievements and a leaderboard. Awake keeps a single
 * persistent instance. Instance only returns that instance, so it is null until such an object has
 * woken. Start activates the Play Games platform and signs the user in if needed. The report
 * methods do nothing while the local user is not authenticated, so checks made before sign-in are
 * dropped rather than queued. The check methods read game and player state, compare it with
 * thresholds and report each reached achievement at 100 progress. The show methods open the
 * platform UI, or start sign-in if the user is not authenticated.
 */
using System.Text;
using GooglePlayGames;
using GooglePlayGames.BasicApi;
using UnityEngine;
using UnityEngine.SocialPlatforms;

public class SocialPlatformManager : MonoBehaviour
{
    private static SocialPlatformManager sInstance = null;

    public const string ACHIEVEMENT_STAGE_5 = "brick_stage5";
    public const string ACHIEVEMENT_STAGE_10 = "brick_stage10";
    public const string ACHIEVEMENT_STAGE_30 = "brick_stage30";
    public const string ACHIEVEMENT_STAGE_50 = "brick_stage50";
    public const string ACHIEVEMENT_STAGE_100 = "brick_stage100";
    public const string ACHIEVEMENT_FIRSTCHARACTER = "brick_firstcharacter";
    public const string ACHIEVEMENT_5CHARACTER = "brick_5character";
    public const string ACHIEVEMENT_10CHARACTER = "brick_10character";
    public const string ACHIEVEMENT_ALLCHARACTER = "brick_allcharacter";
    public const string ACHIEVEMENT_GET11111GOLD = "brick_11111gold";
    public const string HIGH_SCORE_LEADER_BOARD = "YOUR_LEADERBOARD_ID"; // 리더보드 id

    public static SocialPlatformManager Instance
    {
        get
        {
            return sInstance;
        }
        private set
        {

        }
    }
    void Awake()
    {
        if (sInstance == null)
        {
            sInstance = this;
            DontDestroyOnLoad(gameObject);
        }
        else
        {

            Destroy(gameObject);
            return;
        }
    }

    private int count;

    void Start()
    {
        // PlayGamesPlatform.Activate makes Play Games the provider behind Unity's Social API, so
        // it must run before the Social calls below.
        PlayGamesClientConfiguration config = new PlayGamesClientConfiguration.Builder().Build();
        PlayGamesPlatform.Activate();
        if (!Social.localUser.authenticated)
        {
            Social.localUser.Authenticate((bool success) =>
            {
                if (success)
                {
                    Debug.Log("GPGS Login yesyes");
                }
                else
                {
                    Debug.Log("GPGS Login nonono");
                }
            });
        }

    }
    public void CheckScoreAchievement()
    {
        // The score is truncated and each threshold is strict. A score of 10 reports only the 5
        // achievement, while 11 reports both 5 and 10. Every call re-reports all thresholds
        // reached so far.
        float score = (int)GameManager.Instance.SCORE;
        if (score > 5)
        {
            // 5스테이지 도달
            ReportAchievementProgress("YOUR_ACHIEVEMENT_ID_STAGE_5", 100);
            Debug.Log("achievement_over_5_stage");
        }
        if (score > 10)
        {
            // 10스테이지 도달
            ReportAchievementProgress("YOUR_ACHIEVEMENT_ID_STAGE_10", 100);
            Debug.Log("achievement_over_10_stage");
        }
        if (score > 30)
        {
            // 30스테이지 도달
            ReportAchievementProgress("YOUR_ACHIEVEMENT_ID_STAGE_30", 100);
            Debug.Log("achievement_over_30_stage");
        }
        if (score > 50)
        {
            // 50스테이지 도달
            ReportAchievementProgress("YOUR_ACHIEVEMENT_ID_STAGE_50", 100);
            Debug.Log("achievement_over_50_stage");
        }
        if (score > 100)
        {
            // 100스테이지 도달
            ReportAchievementProgress("YOUR_ACHIEVEMENT_ID_STAGE_100", 100);
            Debug.Log("achievement_over_100_stage");
        }
    }
    public void CharacterHaveNumberCheck()
    {
        // These thresholds are inclusive. Reaching the count of CHARACTERTYPE members reports the
        // all-characters achievement.
        int characterCount = PlayerInfo.Instance.myHaveCharacterList.Count;

        if (characterCount >= 4)
        {
            // 첫 캐릭터 획득
            ReportAchievementProgress("YOUR_ACHIEVEMENT_ID_FIRST_CHARACTER", 100);
            Debug.Log("achievement_get_first_character");
        }
        if (characterCount >= 5)
        {
            // 5개 캐릭터 획득
            ReportAchievementProgress("YOUR_ACHIEVEMENT_ID_5_CHARACTER", 100);
            Debug.Log("achievement_get_first_character");
        }
        if (characterCount >= 10)
        {
            // 10개 캐릭터 획득
            ReportAchievementProgress("YOUR_ACHIEVEMENT_ID_10_CHARACTER", 100);
            Debug.Log("achievement_get_10_character");
        }
        if (characterCount >= (int)CHARACTERTYPE.CHARACTERTYPE_END)
        {
            // 모든 캐릭터 획득
            ReportAchievementProgress("YOUR_ACHIEVEMENT_ID_ALL_CHARACTER", 100);
            Debug.Log("achievement_get_all_character");
        }
    }
    public void TotalGetCoinCheck()
    {
        // TotalCoin is cast to int before the inclusive comparison with 11111.
        int totalCoin = (int)PlayerInfo.Instance.TotalCoin;

        if (totalCoin >= 11111)
        {
            ReportAchievementProgress("YOUR_ACHIEVEMENT_ID_11111_GOLD", 100);
            Debug.Log("achievement_get_total_11111gold");
        }
    }

    /// <summary>
    /// Sign-in callback for the show methods. It only logs, so the UI opens only on a later show
    /// call after sign-in succeeds.
    /// </summary>
    void HandleAuthenticated(bool success)
    {
        if (success)
        {
            Debug.Log("**** Handle Authenticated Success" + success);
        }
        else
        {
            Debug.Log("**** Handle Authenticated FAILED" + success);
        }
    }
    /// <summary>
    /// demical is the number of decimal places kept, and amp becomes 10 to that power. Example:
    /// 12.345 with demical 2 becomes 1234 after the cast to long truncates it. Zero or a negative
    /// demical leaves amp at 1.
    /// </summary>
    public void LeaderBoardReport(float score, int demical = 0)
    {
        int amp = 1; // 소수 몇째자리
        for (int i = 0; i < demical; ++i)
        {
            amp *= 10;
        }
        Debug.Log("LeaderBoard Report Score: " + score);
        ReportLeaderBoardScore(HIGH_SCORE_LEADER_BOARD, (long)(score * amp));


    }
    /// <summary>
    /// Here score * amp is computed as an int and only then widened to long.
    /// </summary>
    public void LeaderBoardReport(int score, int demical = 0)
    {
        int amp = 1; // 소수 몇째자리
        for (int i = 0; i < demical; ++i)
        {
            amp *= 10;
        }
        Debug.Log("LeaderBoard Report Score: " + score);
        ReportLeaderBoardScore(HIGH_SCORE_LEADER_BOARD, score * amp);


    }
    /// <summary>
    /// Scores are dropped without any log while the user is not signed in.
    /// </summary>
    public void ReportLeaderBoardScore(string leaderboardID, long score)
    {
        if (Social.localUser.authenticated)
        {
            PlayGamesPlatform.Instance.ReportScore(score, leaderboardID,
            (bool success) =>
            {
                if (success)
                {
                    Debug.Log("****GoogleplayService Leaderboard Report Success****");
                }
                else
                {
                    Debug.Log("****GoogleplayService Leaderboard Report Failed****");
                }
            });
        }
    }
    /// <summary>
    /// Play Games treats progress as a percentage, and the callers pass 100 to unlock outright. The
    /// result callback ignores success.
    /// </summary>
    public void ReportAchievementProgress(string achievementId, double progress)
    {
        if (Social.localUser.authenticated)
        {
            // 업적 달성 리포트
            PlayGamesPlatform.Instance.ReportProgress(achievementId, progress,
                (bool success) =>
                {
                });
        }
    }

    void HandleAchieVEmentReported(bool success)
    {
        if (success)
        {
            Debug.Log("**** HandleAchieVEmentReported Success" + success);
        }
        else
        {
            Debug.Log("**** HandleAchieVEmentReported FAILED" + success);
        }
    }

    void HandleProgressReported(bool success)
    {

    }

    StringBuilder sb = new StringBuilder();
    // 업적 열기
    public void ShowAchieVEments()
    {
        if (Social.localUser.authenticated)
        {
            Social.ShowAchievementsUI();
        }
        else
        {
            Social.localUser.Authenticate(HandleAuthenticated);
        }
    }
    // 리더보드 열기
    public void ShowLeaderBoard()
    {
        if (Social.localUser.authenticated)
        {
            Social.ShowLeaderboardUI();
        }
        else
        {
            Social.localUser.Authenticate(HandleAuthenticated);
        }
    }
}
