// Builds the objects of the menu scene, mainScene (build index 0), as the engine's loader would.
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using static SceneKit;

/// <summary>
/// Every object of the menu scene is created in code. The wiring uses SceneKit helpers that build
/// UI objects and write fields by name.
/// </summary>
public static class MainScene
{
    /// <summary>
    /// Order matters here: the persistent managers come first, because later buttons bind to
    /// methods on IapManager. The other checks use FindObjectOfType, so an existing manager is
    /// reused rather than duplicated.
    /// </summary>
    public static void Build()
    {
        // The persistent managers: the scene holds them, and a copy loaded again would destroy itself.
        if (PlayerInfo.Instance == null) Obj("PlayerInfo", null, typeof(PlayerInfo));
        IapManager iap = IapManager.Instance;
        if (iap == null)
        {
            // Product ids are written only when the manager is newly made. A string field with no
            // underscore keeps its whole name, since IndexOf gives -1 and the substring then
            // starts at 0.
            iap = Obj("IapManager", null, typeof(IapManager)).GetComponent<IapManager>();
            // Product ids: android_char_barbar and ios_char_barbar are "char_barbar", and so on.
            foreach (var f in typeof(IapManager).GetFields())
                if (f.FieldType == typeof(string)) f.SetValue(iap, f.Name.Substring(f.Name.IndexOf('_') + 1));
        }
        if (Object.FindObjectOfType<ADSManager>() == null)
        {
            GameObject ads = Obj("ADSManager", null, typeof(ADSManager), typeof(GoogleAnalyticsV3));
            // The ads manager's analytics field points at the analytics component on the same
            // object.
            ads.GetComponent<ADSManager>().analytics = ads.GetComponent<GoogleAnalyticsV3>();
        }
        if (SocialPlatformManager.Instance == null) Obj("SocialPlatformManager", null, typeof(SocialPlatformManager));
        if (Object.FindObjectOfType<ParticleManager>() == null) Obj("ParticleManager", null, typeof(ParticleManager));

        // The MainCamera tag is what lets Camera.main find this camera.
        Obj("Main Camera", null, typeof(Camera)).tag = "MainCamera";

        Transform prefabs = PrefabRoot("Prefabs");
        Transform canvas = Canvas("Canvas");
        UIMainManager ui = canvas.gameObject.AddComponent<UIMainManager>();

        // The title screen.
        GameObject main = UI("mainObject", canvas, typeof(MainObject));
        MainObject mo = main.GetComponent<MainObject>();
        Transform flag = UI("flag", main.transform).transform;
        Set(mo, "flag", flag);
        Set(mo, "mainFlagText1", Text("mainFlagText1", flag));
        Set(mo, "mainFlagText2", Text("mainFlagText2", flag));
        Set(mo, "title", UI("title", main.transform).transform);
        Set(mo, "characterImage", UI("characterImage", main.transform).transform);
        Set(mo, "playbtn", Button("Play", main.transform, ui.Play).transform);
        // The rating button has no click action here. Its one transform fills three fields:
        // ddabongRate, ddabongRageImgTrans and the flag position.
        Button ddabong = Button("mainDDabongBtn", main.transform, null);
        Set(mo, "mainDDabongBtn", ddabong);
        Set(mo, "ddabongRate", ddabong.transform);
        Set(mo, "ddabongRageImgTrans", ddabong.transform);
        Set(mo, "ddabongRateImg", ddabong.image);

        Transform setting = UI("setting", main.transform).transform;
        Set(mo, "setting", setting);
        Set(ui, "settingIcon", Button("settingIcon", setting, ui.SettingButton).transform);
        // The settings box is 250 by 50 and holds the restore, credit and sound buttons.
        RectTransform box = (RectTransform)UI("settingBoxTrans", setting).transform;
        box.sizeDelta = new Vector2(250, 50);
        Set(ui, "settingBoxTrans", box);
        Button restore = Button("restoreObj", box, ui.RestoreCheck);
        Set(mo, "restoreObj", restore.gameObject);
        Set(ui, "restoreImage", restore.image);
        Button credit = Button("settingDDabongBtn", box, null);
        Set(mo, "settingDDabongBtn", credit);
        Set(mo, "settingDDabongImg", credit.image);
        Set(ui, "creditImage", credit.image);
        // soundOn shows while the sound is off (SoundOff activates it), so it turns the sound on; likewise the rest.
        Button b = Button("soundOn", box, ui.SoundOn);
        ui.soundOn = b.gameObject;
        Set(ui, "sfxImage", b.image);
        b = Button("soundOff", box, ui.SoundOff);
        ui.soundOff = b.gameObject;
        Set(ui, "sfxImage2", b.image);
        b = Button("musicOn", box, ui.MusicOn);
        ui.musicOn = b.gameObject;
        Set(ui, "bgmImage", b.image);
        b = Button("musicOff", box, ui.MusicOff);
        ui.musicOff = b.gameObject;
        Set(ui, "bgmImage2", b.image);
        Set(mo, "ddabongObj", UI("ddabongObj", box));
        Set(ui, "mainObject", main);

        // The hero-card screen: a horizontal scroll view whose content lays out the cards.
        GameObject cs = UI("characterSelectObject", canvas);
        Set(ui, "characterSelectObject", cs);
        // The touch checker and the scroll view share one object, and the grid of cards is its
        // content.
        GameObject view = UI("touchCheck", cs.transform, typeof(ScrollRect), typeof(TouchCheck));
        GameObject content = UI("cards", view.transform, typeof(GridLayoutGroup), typeof(CardCenterChecker));
        ScrollRect scroll = view.GetComponent<ScrollRect>();
        scroll.content = (RectTransform)content.transform;
        scroll.vertical = false;
        // The view spans the screen; the content holds 17 cells of 300 with 90 between (a blank, 15 cards, a blank),
        // so that at either end of the scroll the first or the last card is in the centre.
        ((RectTransform)view.transform).sizeDelta = new Vector2(1080, 1920);
        // The content width works out as 17 cells of 300 plus 16 gaps of 90: 5100 + 1440 = 6540.
        scroll.content.sizeDelta = new Vector2(6540, 1500);
        CardCenterChecker ccc = content.GetComponent<CardCenterChecker>();
        Set(ccc, "touchCheck", view.GetComponent<TouchCheck>());
        Set(ccc, "centerPos", UI("centerPos", cs.transform).transform);
        ccc.cardList = new List<CustomizeCard>();
        ccc.beginBlank = new[] { UI("beginBlank", content.transform).transform };
        ccc.endBlank = new[] { UI("endBlank", content.transform).transform };
        // The curve starts at (0, 0) with slope 3 and ends at (1, 1) with slope 0. So it rises
        // fast and settles, which matches 1 - (1 - t)^3, whose slope is 3 at 0.
        ccc.easeOutCubic = new AnimationCurve(new Keyframe(0f, 0f, 3f, 3f), new Keyframe(1f, 1f, 0f, 0f));
        ccc.banner = (RectTransform)UI("banner", cs.transform).transform;
        ccc.ballImage = Image("ballImage", cs.transform);

        // The card template lives under the prefab root, and the checker creates the cards from
        // cardSrc.
        Button card = Button("cardSrc", prefabs, null);
        CustomizeCard cc = card.gameObject.AddComponent<CustomizeCard>();
        cc.bgImage = Image("bgImage", card.transform);
        cc.myImage = Image("myImage", card.transform);
        cc.maskImage = UI("maskImage", card.transform);
        cc.emblemImage = Image("emblemImage", card.transform);
        cc.textImage = Text("textImage", card.transform);
        cc.infoButton = Button("infoButton", card.transform, null);
        ccc.cardSrc = card.gameObject;

        // The play, buy and in-app buttons call methods on the card checker. The buy button is
        // stored both as a Button and as its GameObject.
        ccc.btnPlay = Button("btnPlay", cs.transform, ccc.Select).gameObject;
        ccc.btnBuyButton = Button("btnBuy", cs.transform, ccc.Buy);
        ccc.btnBuy = ccc.btnBuyButton.gameObject;
        ccc.buyImg = ccc.btnBuyButton.image;
        ccc.priceText = Text("priceText", ccc.btnBuy.transform);
        ccc.btnRock = Image("btnRock", cs.transform).gameObject;
        ccc.btnInApp = Button("btnInApp", cs.transform, ccc.InAppBuy).gameObject;
        ccc.inappPriceText = Text("inappPriceText", ccc.btnInApp.transform);
        // The three coin buttons call the purchase methods of the IapManager found or made above.
        Button("BuyCoin1", cs.transform, iap.BuyCoin1);
        Button("BuyCoin2", cs.transform, iap.BuyCoin2);
        Button("BuyCoin3", cs.transform, iap.BuyCoin3);
        Button("OnSkinCard", cs.transform, ccc.OnSkinCard);
        // The skin card has no skins to offer yet; a tap on it goes back to the cards.
        GameObject skin = UI("SkinCardObject", cs.transform, typeof(Image), typeof(Button));
        // The handler captures skin and view: it hides the skin card and shows the scroll view
        // again.
        skin.GetComponent<Button>().onClick.AddListener(() => { skin.SetActive(false); view.SetActive(true); });
        skin.SetActive(false);
        ccc.SkinCardObject = skin;
        Button("Back", cs.transform, ui.Back);

        GameObject popup = UI("cardInfoPopup", cs.transform, typeof(CardInfoPopup));
        CardInfoPopup cip = popup.GetComponent<CardInfoPopup>();
        // Tapping the popup background closes the popup.
        Set(cip, "bg", Button("bg", popup.transform, () => popup.SetActive(false)).image);
        Set(cip, "charManjuImage", Image("charManjuImage", popup.transform));
        Set(cip, "emblemImage", Image("emblemImage", popup.transform));
        Set(cip, "charName", Text("charName", popup.transform));
        GameObject two = UI("doubleInfoObj", popup.transform, typeof(InfoObjectGrid));
        GameObject three = UI("tripleInfoObj", popup.transform, typeof(InfoObjectGrid));
        Set(cip, "doubleInfoObj", two);
        // The two-entry and three-entry grids each get their own InfoObjects, set under the field
        // names as they stand.
        Set(cip, "doubleInfos", new[] { Info(two.transform), Info(two.transform) });
        Set(cip, "tripleInfoObj", three);
        Set(cip, "triplenfos", new[] { Info(three.transform), Info(three.transform), Info(three.transform) });
        ccc.cardInfoPopup = cip;

        // Coins fly in over everything after a coin purchase.
        ui.coinParentTrans = UI("coinParentTrans", canvas).transform;
        // The coin image template is kept under the prefab root.
        ui.coinUISrc = Image("coinUISrc", prefabs).gameObject;

        ui.ratePopupObj = UI("ratePopupObj", canvas);
        // Either answer to the rate popup hides it, and Rate also calls OpenRate.
        Button("Rate", ui.ratePopupObj.transform, ui.OpenRate).onClick.AddListener(() => ui.ratePopupObj.SetActive(false));
        Button("Later", ui.ratePopupObj.transform, () => ui.ratePopupObj.SetActive(false));

        // The opening transition: panels that turn in and out, then hide.
        GameObject msc = UI("msc", canvas, typeof(MainSceneChange));
        // Seven children, all named "panel", make up the transition.
        for (int i = 0; i < 7; i++) Image("panel", msc.transform);
        Set(ui, "msc", msc.GetComponent<MainSceneChange>());

        ui.blackScreen = Image("blackScreen", canvas);
        // The black screen starts transparent and inactive.
        ui.blackScreen.color = Color.clear;
        ui.blackScreen.gameObject.SetActive(false);
        Set(ui, "touchBlockObj", Image("touchBlockObj", canvas).gameObject);
        Set(ui, "loadingBlockObj", Image("loadingBlockObj", canvas).gameObject);

        // The cross-marketing objects are built only when none exist yet and DidShowed is false.
        if (Object.FindObjectOfType<Percent.CrossMarketingManager>() == null && !Percent.CrossMarketingManager.DidShowed)
            CrossMarketingModule.Build();
    }

    // An entry of the info popup: its icon, and the Texts "Name" and "Content" that InfoObject finds.
    static InfoObject Info(Transform parent)
    {
        // Each entry is an image holding two text children, "Name" and "Content".
        GameObject go = UI("InfoObject", parent, typeof(Image), typeof(InfoObject));
        Text("Name", go.transform);
        Text("Content", go.transform);
        return go.GetComponent<InfoObject>();
    }
}
