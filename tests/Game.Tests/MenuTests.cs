// The menu scene, each part played from the start as a player would, through the scene builder.
using System.Linq;
using CodeStage.AntiCheat.ObscuredTypes;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;
using static Player;

public class MenuTests
{
    /// <summary>
    /// Find returns null for an object that is not shown, so a missing label makes this throw
    /// instead of failing an assertion.
    /// </summary>
    static string TextOf(string name) { return Harness.Find(name).GetComponent<Text>().text; }
    // How far the focused card (the one whose name shows) is from the centre of the hero-card screen.
    static float OffCentre() { return Harness.Find("textImage").transform.parent.position.x - Harness.Find("centerPos").transform.position.x; }

    [Fact]
    public void Launch_MenuMusicSavedRunAndRatePopup()
    {
        using (var h = new Harness())
        {
            // Music is turned off in the saved prefs before the menu starts. The first second must
            // then print no line of the main theme playing, and the button offered is musicOn.
            ObscuredPrefs.SetBool("music", false);
            h.Start();
            h.Run("wait 1");
            Assert.True(Shown("Play") && !Shown("characterSelectObject"));
            Assert.DoesNotContain("plays main", h.Output);
            Assert.True(Shown("musicOn") && !Shown("musicOff"));

            // Each game start counts (the game scene's UIManager.Awake); the menu offers the rate popup from the 4th on, once.
            for (int start = 1; start <= 5; start++)
            {
                // The count is raised first and the menu is then reloaded by name, so the menu's
                // start runs again for each count from 1 to 5. Later is clicked on the 4th pass,
                // and the 5th load still expects no popup.
                PlayerInfo.Instance.GameStartCountUp();
                SceneManager.LoadScene("mainScene");
                h.Run("wait 0.5");
                Assert.Equal(start == 4, Shown("ratePopupObj"));
                if (start == 4) h.Run("click Later");
            }

            Assert.Empty(PlayerLoop.Errors);

            // A saved run resumes into the game scene (what it plays there is RunTests').
            ObscuredPrefs.SetBool("haveSavedFile", true);
            // Restart keeps the same PlayerPrefs file, so the haveSavedFile flag set just before
            // survives. Within 0.1 s the menu has moved on to the game scene.
            h.Restart();
            h.Run("wait 0.1");
            Assert.Equal("GameScene", SceneManager.GetActiveScene().name);
        }
    }

    [Fact]
    public void Settings_BoxOpensAndClosesSoundAndMusicKept()
    {
        using (var h = new Harness().Start())
        {
            // Each toggle is followed by a 1 s wait so the box has finished resizing before its
            // height is read. The height is compared to one decimal place: 656 when open and 50
            // when closed.
            RectTransform box = (RectTransform)Harness.Find("settingBoxTrans").transform;
            h.Run("wait 1", "click settingIcon", "wait 1");
            Assert.Equal(656f, box.sizeDelta.y, 1);
            h.Run("click settingIcon", "wait 1");
            Assert.Equal(50f, box.sizeDelta.y, 1);

            // Both are switched off and the program restarted on the same data. The off state must
            // come back: the on buttons show, and AudioManager starts with sound and music muted.
            h.Run("click soundOff", "click musicOff");
            h.Restart();
            h.Run("wait 0.5");
            Assert.True(Shown("soundOn") && Shown("musicOn") && !Shown("soundOff") && !Shown("musicOff"));
            Assert.True(AudioManager.Instance.sfxOff && AudioManager.Instance.bgmOff);

            // Turning music back on plays the main theme at once. The second restart checks that
            // the on state is saved as well.
            Assert.Contains("[audio] _BGMSource plays main", h.Run("click soundOn", "click musicOn"));
            h.Restart();
            h.Run("wait 0.5");
            Assert.True(Shown("soundOff") && Shown("musicOff"));
            Assert.False(AudioManager.Instance.sfxOff || AudioManager.Instance.bgmOff);
            Assert.Empty(PlayerLoop.Errors);
        }
    }

    [Fact]
    public void HeroCards_BrowseInfoSkinBackAndSelect()
    {
        using (var h = new Harness().Start())
        {
            // The 3 s wait lets the card screen open. The first focused card is owned, so Select
            // (btnPlay) shows and Buy does not.
            h.Run("wait 1", "click Play", "wait 3");
            Assert.False(Shown("mainObject"));
            Assert.Equal(15, CardCenterChecker.Instance.cardList.Count);
            Assert.Equal("魔法师", TextOf("textImage"));
            Assert.True(Shown("btnPlay") && !Shown("btnBuy"));

            // A quick drag flies three cards on and settles there: the barbarian, centred, not owned, 500 coins (more than
            // the 111 a new player has) or $0.99.
            h.Run("drag touchCheck -640 0", "wait 3");
            Assert.Equal("野蛮人", TextOf("textImage"));
            Assert.InRange(OffCentre(), -3f, 3f);
            Assert.True(!Shown("btnPlay") && Shown("btnBuy") && Shown("btnInApp"));
            Assert.Equal("500 G", TextOf("priceText"));
            // Buy is shown but disabled because the new player's coins are fewer than the price.
            Assert.False(Harness.Find("btnBuy").GetComponent<Button>().enabled);
            Assert.Equal("$ 0.99", TextOf("inappPriceText"));

            // The info popup names the focused hero and its ball, and a click on its background
            // closes it.
            h.Run("click infoButton", "wait 0.5");
            Assert.Equal("野蛮人", TextOf("charName"));
            Assert.Equal("重型球", TextOf("Name"));
            h.Run("click bg");
            Assert.False(Shown("cardInfoPopup"));

            // While the skin card is open, the drag area touchCheck is gone. A click on the card
            // closes it and brings the drag area back.
            h.Run("click OnSkinCard", "wait 2");
            Assert.True(Shown("SkinCardObject") && !Shown("touchCheck"));
            h.Run("click SkinCardObject", "wait 3");
            Assert.True(Shown("touchCheck") && !Shown("SkinCardObject"));

            // A fling far past the last card springs back to it, the joker, centred; a drag back leaves it.
            h.Run("drag touchCheck -10000 0", "wait 3");
            Assert.Equal("小丑", TextOf("textImage"));
            Assert.InRange(OffCentre(), -3f, 3f);
            // This only checks that the focus left the last card; which card it lands on is not
            // asserted.
            h.Run("drag touchCheck 390 0", "wait 3");
            Assert.NotEqual("小丑", TextOf("textImage"));

            h.Run("click Back", "wait 1");
            Assert.True(Shown("Play") && !Shown("characterSelectObject"));

            h.Run("click Play", "wait 3", "drag touchCheck -390 0", "wait 2");
            Assert.Empty(PlayerLoop.Errors);
            // Select starts the run within 0.1 s, and the focused hero is stored as
            // PlayerInfo.SelectedCharacter.
            h.Run("click btnPlay", "wait 0.1");
            Assert.Equal("GameScene", SceneManager.GetActiveScene().name);
            Assert.Equal(CHARACTERTYPE.WARRIOR, PlayerInfo.Instance.SelectedCharacter);
        }
    }

    [Fact]
    public void BuyHeroWithCoins_InBuyingOrder()
    {
        using (var h = new Harness())
        {
            // The coins are written before Start, so PlayerInfo loads 1000 in place of the new
            // player's 111.
            ObscuredPrefs.SetInt("coin", 1000);
            h.Start();
            h.Run("click Play", "wait 3");
            // The free heroes are 0..2; the others are bought in the order of their coin prices.
            var cards = CardCenterChecker.Instance.cardList;
            // Only the first four cards are checked for ownership, and index 3 is the first locked
            // one. Prices from index 3 on must already be in ascending order; equal prices pass.
            Assert.Equal(new[] { true, true, true, false }, cards.Take(4).Select(c => c.isHave));
            int[] prices = cards.Skip(3).Select(c => (int)c.myPrice).ToArray();
            Assert.Equal(prices.OrderBy(p => p), prices);

            // The -640 drag focuses the barbarian. Buying it leaves 1000 − 500 = 500 coins, and
            // the buttons switch to Select.
            h.Run("drag touchCheck -640 0", "wait 2", "click btnBuy", "wait 1.5");
            Assert.Equal(500, (int)PlayerInfo.Instance.Coin);
            Assert.True(Shown("btnPlay") && !Shown("btnBuy"));

            // After the restart, both the unlock and the balance are read back from the saved
            // data.
            h.Restart();
            Assert.True(PlayerInfo.Instance.CheckUnLockCharacter(CHARACTERTYPE.BABARIAN));
            Assert.Equal(500, (int)PlayerInfo.Instance.Coin);
            // The fighter (5) stays locked while the thief (4) is not owned.
            h.Run("click Play", "wait 3", "drag touchCheck -930 0", "wait 2");
            Assert.Equal("战士", TextOf("textImage"));
            // For the fighter, btnRock shows in place of Buy. One card back, the thief shows Buy
            // again.
            Assert.True(Shown("btnRock") && !Shown("btnBuy"));
            h.Run("drag touchCheck 390 0", "wait 2");
            Assert.True(Shown("btnBuy") && !Shown("btnRock"));
            Assert.Empty(PlayerLoop.Errors);
        }
    }

    [Fact]
    public void InAppPurchaseAndRestore_DeclinedGrantNothing()
    {
        using (var h = new Harness().Start())
        {
            // Both purchases run in one command sequence: the hero's in-app button, then BuyCoin3
            // in the store that opens. The combined output must show both declined.
            string output = h.Run("click Play", "wait 3", "drag touchCheck -640 0", "wait 2", "click btnInApp", "wait 0.5",
                "click BuyCoin3", "wait 0.5");
            Assert.Contains("[billing] purchase of char_barbar: payment declined", output);
            Assert.Contains("[billing] purchase of coin_3: payment declined", output);
            // After a decline the loading block is gone and the in-app button is still there.
            Assert.False(Shown("loadingBlockObj"));
            Assert.True(Shown("btnInApp"));

            // Restore, run from the settings box after the declines, grants nothing: the hero
            // stays locked and the coins stay at 111.
            h.Run("click Back", "wait 1", "click settingIcon", "click restoreObj", "wait 1");
            Assert.False(PlayerInfo.Instance.CheckUnLockCharacter(CHARACTERTYPE.BABARIAN));
            Assert.Equal(111, (int)PlayerInfo.Instance.Coin);
            Assert.Empty(PlayerLoop.Errors);
        }
    }

    [Fact]
    public void BackKey_QuitDialogAndBackFromCards()
    {
        using (var h = new Harness().Start())
        {
            // The back key on the menu prints the quit question. After Yes here, QuitRequested is
            // still false; the later No is the click that quits.
            Assert.Contains("? [Yes] [No]", h.Run("wait 1", "key Escape", "click Yes", "wait 0.5"));
            Assert.False(PlayerLoop.QuitRequested);

            // On the hero-card screen, the back key returns to the menu instead of asking to quit.
            h.Run("click Play", "wait 3", "key Escape", "wait 1");
            Assert.True(Shown("Play") && !Shown("characterSelectObject"));

            Assert.Contains("[device] application quits", h.Run("key Escape", "click No"));
            Assert.True(PlayerLoop.QuitRequested);
            Assert.Empty(PlayerLoop.Errors);
        }
    }

    [Fact]
    public void FacebookAndRateButtons_OpenTheirAddresses()
    {
        using (var h = new Harness().Start())
        {
            // The settings box must be opened before settingDDabongBtn can be clicked. The
            // combined output must hold both addresses, and the store address is matched only by
            // its prefix.
            string output = h.Run("wait 1", "click mainDDabongBtn", "click settingIcon", "click settingDDabongBtn");
            Assert.Contains("[device] open URL https://www.facebook.com/examplestudio", output);
            Assert.Contains("[device] open URL market://details?id=", output);
            Assert.Empty(PlayerLoop.Errors);
        }
    }
}
