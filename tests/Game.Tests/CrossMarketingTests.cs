// Cross-promotion: the module's real classes against the server replacement on a free loopback port.
using System;
using System.IO;
using System.Reflection;
using CrossMarketingServer;
using Percent;
using UnityEngine;
using Xunit;

/// <summary>
/// xUnit makes a new instance for each test, so each test gets its own server, started in the
/// constructor and stopped in Dispose.
/// </summary>
public class CrossMarketingTests : IDisposable
{
    readonly MarketingServer m_Server = new MarketingServer();

    public CrossMarketingTests()
    {
        m_Server.Start(0);
        // Static state outlives the engine reset.
        typeof(CrossMarketingManager).GetField("didShowed", BindingFlags.NonPublic | BindingFlags.Static).SetValue(null, false);
    }

    public void Dispose() { m_Server.Stop(); }

    /// <summary>
    /// Looked up on each read rather than kept, because Launch builds a new module each time.
    /// </summary>
    static ViewManager View { get { return UnityEngine.Object.FindObjectOfType<ViewManager>(); } }

    // A start of the program on the same data, with the module as the menu holds it and the menu's call to show.
    static void Launch(Harness h)
    {
        PlayerLoop.Quit();
        // The prefs file in the harness data folder is reused, so values such as
        // ShowAfterRetension carry over from one start to the next.
        PlayerLoop.Reset(Path.Combine(h.DataDir, "PlayerPrefs.json"));
        CrossMarketingModule.Build();
        CrossMarketingManager.Instance.show();
        h.Run("wait 1");
    }

    [Fact]
    public void CrossPromotion_ShownClickedReportedClosed()
    {
        using (var h = new Harness(m_Server.Host))
        {
            // With one start left, the start that follows brings the count to zero and is expected
            // to show the promotion.
            PlayerPrefs.SetInt("ShowAfterRetension", 1);
            h.Start();
            // Before the data arrives, the main image is present but transparent; a second later
            // it is expected to be white and clickable.
            Assert.Contains("main [on] (transparent)", h.Run("show CrossMarketingCanvas"));
            h.Run("wait 1");
            Assert.True(CrossMarketingManager.Instance.isShowing);
            Assert.Equal(Color.white, View.main.color);
            Assert.Contains("main [on] (button)", h.Run("show CrossMarketingCanvas"));

            // Each click opens its game's store link and is reported to the server; Clicks lists
            // the reports in order.
            Assert.Contains("[device] open URL market://details?id=com.example.game1", h.Run("click main"));
            Assert.Contains("[device] open URL market://details?id=com.example.game5", h.Run("click sub3", "wait 0.2"));
            Assert.Equal(new[] { (0, 1), (0, 5) }, m_Server.Clicks);

            // After close, the main image is expected to turn transparent again and the background
            // to stop catching raycasts; 1.5 s later the manager is gone.
            Assert.Contains("main [on] (transparent)", h.Run("click close", "wait 1", "show CrossMarketingCanvas"));
            Assert.False(View.background.raycastTarget);
            h.Run("wait 1.5");
            Assert.Null(UnityEngine.Object.FindObjectOfType<CrossMarketingManager>());
            Assert.Empty(PlayerLoop.Errors);
        }
    }

    [Fact]
    public void EarlierStartsCountDown_ImagesCachedAndReused()
    {
        using (var h = new Harness(m_Server.Host))
        {
            // Five starts run on the same prefs, and only the fifth is expected to show, with its
            // title fully opaque.
            for (int start = 1; start <= 5; start++)
            {
                Launch(h);
                Assert.Equal(5 - start, PlayerPrefs.GetInt("ShowAfterRetension"));
                Assert.Equal(start == 5, CrossMarketingManager.Instance.isShowing);
                Assert.Equal(start == 5 ? 1f : 0f, View.title.color.a);
                if (start > 1) continue;
                // Cached: a changed file (a 9-pixel-wide header) shows on later starts, so no new download replaced it.
                string file = Path.Combine(Application.persistentDataPath, PlayerPrefs.GetString("percentGameImgFileName1"));
                byte[] png = File.ReadAllBytes(file);
                // Byte 19 is the low byte of the PNG width, so the stub's Texture2D reads a width
                // of 9 from it.
                png[19] = 9;
                File.WriteAllBytes(file, png);
            }
            // A width of 9 shows that the last start loaded the altered cached file.
            Assert.Equal(9, View.main.texture.width);
            Assert.Empty(PlayerLoop.Errors);
        }
    }

    [Fact]
    public void NoServer_LogsFailureAndRemovesModule()
    {
        using (var h = new Harness())
        {
            // Without a server host the data request is expected to fail, and 1.5 s later the
            // canvas is expected to be destroyed.
            Launch(h);
            Assert.Contains("[PERCENT] E : Could NOT Load Marketing Data", h.Output);
            Assert.False(CrossMarketingManager.Instance.isShowing);
            h.Run("wait 1.5");
            Assert.Null(GameObject.Find("CrossMarketingCanvas"));
            Assert.Empty(PlayerLoop.Errors);
        }
    }
}
