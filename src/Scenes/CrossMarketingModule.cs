// Builds the cross-marketing module's objects, as its prefab in the menu scene holds them: a canvas parent, the
// CrossMarketingManager with its ViewManager (the promotion's RawImages, transparent until shown; the main and sub
// images and the close button are buttons) and its AnimationManager (a fade-in and a fade-out ColorTween per image).
// The ViewManager wakes only once its images are set, and the manager is added last, once its children are there, and
// wakes with the game's cross-marketing id (0) set.
using System.Collections.Generic;
using Percent;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

public static class CrossMarketingModule
{
    public static void Build()
    {
        GameObject root = SceneKit.UI("CrossMarketingManager", SceneKit.Canvas("CrossMarketingCanvas"));
        GameObject viewObject = SceneKit.UI("ViewManager", root.transform);
        viewObject.SetActive(false);
        ViewManager view = viewObject.AddComponent<ViewManager>();
        List<PercentTween> show = new List<PercentTween>(), hide = new List<PercentTween>();
        view.background = Image("background", view.transform, new Color(0f, 0f, 0f, 0.7f), show, hide);
        view.title = Image("title", view.transform, Color.white, show, hide);
        view.main = Image("main", view.transform, Color.white, show, hide);
        view.subTitle = Image("subTitle", view.transform, Color.white, show, hide);
        view.sub = new RawImage[ViewManager.VALUE_NUM_OF_SUB];
        for (int i = 0; i < view.sub.Length; i++) view.sub[i] = Image("sub" + i, view.transform, Color.white, show, hide);
        view.buttons = new[] { Image("close", view.transform, Color.white, show, hide) };
        viewObject.SetActive(true);

        AnimationManager anim = SceneKit.UI("AnimationManager", root.transform).AddComponent<AnimationManager>();
        anim.showTweens = show.ToArray();
        anim.hideTweens = hide.ToArray();

        root.SetActive(false);
        CrossMarketingManager manager = SceneKit.Set(root.AddComponent<CrossMarketingManager>(), "id", 0);
        root.SetActive(true);
        OnClick(view.main, manager.onMainImageClick);
        OnClick(view.sub[0], manager.onFirstSubImageClick);
        OnClick(view.sub[1], manager.onSecondSubImageClick);
        OnClick(view.sub[2], manager.onThirdSubImageClick);
        OnClick(view.sub[3], manager.onFourthSubImageClick);
        OnClick(view.buttons[0], manager.hideAndDestroy);
    }

    // A RawImage that starts transparent, with a ColorTween to fade it in to `shown` and one to fade it out again.
    static RawImage Image(string name, Transform parent, Color shown, List<PercentTween> show, List<PercentTween> hide)
    {
        GameObject go = SceneKit.UI(name, parent);
        RawImage image = go.AddComponent<RawImage>();
        image.color = new Color(shown.r, shown.g, shown.b, 0f);
        ColorTween fadeIn = go.AddComponent<ColorTween>(), fadeOut = go.AddComponent<ColorTween>();
        fadeIn.fromColor = fadeOut.toColor = image.color;
        fadeIn.toColor = fadeOut.fromColor = shown;
        show.Add(fadeIn);
        hide.Add(fadeOut);
        return image;
    }

    static void OnClick(RawImage image, UnityAction onClick) { image.gameObject.AddComponent<Button>().onClick.AddListener(onClick); }
}
