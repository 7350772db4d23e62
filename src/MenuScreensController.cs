/*
 * Slides the menu's levels, main-menu and settings panels horizontally, tracks which one is
 * current, and raises a callback for each switch. Each switch runs as a coroutine that moves the
 * outgoing panel off by one screen-width offset and the incoming panel to the origin. Levels and
 * settings sit to the right: entering them pushes the main menu left, and leaving them pushes them
 * back right.
 */
using UnityEngine;
using UnityEngine.Events;
using System.Collections;
using strange.extensions.mediation.impl;

public class MenuScreensController : View
{
    public const float DURATION = 0.2f;

    [SerializeField] RectTransform levels;
    [SerializeField] RectTransform mainMenu;
    [SerializeField] RectTransform settings;

    public UnityAction OnMenu;
    public UnityAction OnLevels;
    public UnityAction OnSettings;

    public ScreenName currentScreen { get; private set; }

    public void ShowLevels(bool animate = true)
    {
        SwitchScreens(mainMenu, levels, -GetOffset(), animate);
        currentScreen = ScreenName.Levels;
        OnLevels?.Invoke();
    }

    public void ShowMenu(bool animate = true)
    {
        // The outgoing panel is levels if that is current, otherwise settings.
        SwitchScreens(currentScreen == ScreenName.Levels ? levels : settings, mainMenu, GetOffset(), animate);
        // State and callback update at once, before the coroutine has moved anything.
        currentScreen = ScreenName.Menu;
        OnMenu?.Invoke();
    }

    public void ShowSettings(bool animate = true)
    {
        SwitchScreens(mainMenu, settings, -GetOffset(), animate);
        currentScreen = ScreenName.Settings;
        OnMenu?.Invoke();
    }

    public void SwitchScreens(RectTransform from, RectTransform to, float offset, bool animate = true)
    {
        StartCoroutine(SwitchScreensCor(from, to, offset, animate));
    }

    IEnumerator SwitchScreensCor(RectTransform from, RectTransform to, float offset, bool animate)
    {
        // Animated switches wait 0.1 s before sliding. Unanimated ones skip the wait and the loop,
        // so both panels snap to their end positions inside the StartCoroutine call itself.
        if (animate)
            yield return new WaitForSeconds(0.1f);

        float startTime = Time.time;
        float t = 0.0f;

        Vector2 fromStartPosition = from.anchoredPosition;
        Vector2 fromEndPosition = new Vector2(offset, 0f);

        Vector2 toStartPosition = to.anchoredPosition;
        Vector2 toEndPosition = new Vector2(0f, 0f);

        while (t < 1 && animate)
        {
            from.anchoredPosition = Vector2.Lerp(fromStartPosition, fromEndPosition, Easing.Cubic.Out(t));
            to.anchoredPosition = Vector2.Lerp(toStartPosition, toEndPosition, Easing.Cubic.Out(t));
            // t comes from elapsed time, so the slide lasts DURATION seconds at any frame rate;
            // after 0.1 s, t is 0.5. The assignments after the loop cover the frame where t passes
            // 1.
            t = (Time.time - startTime) / DURATION;
            yield return 0;
        }

        from.anchoredPosition = fromEndPosition;
        to.anchoredPosition = toEndPosition;
    }

    float GetOffset()
    {
        // Expresses screen width in units where the screen height is 1920. On 1080x1920 the scale
        // is 1 and the offset 1080; on 1440x2560 the scale is 1.333 and the offset is still 1080.
        float scale = Screen.height / 1920f;
        float offset = Screen.width / scale;
        return offset;
    }

    public void Reset()
    {
        // Parks both side panels off to the right and centres the main menu, without animation.
        SwitchScreens(levels, mainMenu, GetOffset(), false);
        SwitchScreens(settings, mainMenu, GetOffset(), false);
    }
}
