// A small stand-in replacement for the missing ScreenFade plug-in, written from its callers in
// src/ (GameManager, HUDManager, EndingEvent): a full-screen colour overlay whose alpha goes
// linearly from one value to another. It runs on real time, since GameManager fades while the
// game is paused at time scale 0.
using UnityEngine;

public static class ScreenFade
{
    static Runner runner;
    static Color color = Color.black;
    static float alpha;

    // The fade under way: it starts once its delay has run out.
    static bool fading, waiting;
    static Color nextColor;
    static float from, to, duration, delayLeft, elapsed, lastReal;

    /// <summary>The overlay's alpha now.</summary>
    public static float CurrentAlpha => alpha;

    /// <summary>
    /// Fades the overlay to <paramref name="color"/> from alpha <paramref name="from"/> to
    /// <paramref name="to"/> over <paramref name="duration"/> seconds after
    /// <paramref name="delay"/> seconds, replacing any fade under way. The callers pass true for
    /// the level-transition fades and false for Pause/UnPause, which must still advance at time
    /// scale 0; so every fade runs on real time and the flag changes nothing.
    /// </summary>
    public static void Fade(Color color, float from, float to, float duration, float delay, bool ignoreTimeScale)
    {
        if (runner == null)
        {
            var go = new GameObject("ScreenFade");
            Object.DontDestroyOnLoad(go);
            runner = go.AddComponent<Runner>();
        }
        nextColor = color;
        ScreenFade.from = from;
        ScreenFade.to = to;
        ScreenFade.duration = duration;
        delayLeft = delay;
        elapsed = 0f;
        fading = true;
        waiting = true;
        lastReal = Time.realtimeSinceStartup;
        if (delay <= 0f)
            Begin();
    }

    /// <summary>The same fade in the colour of the last one (black at first).</summary>
    public static void Fade(float from, float to, float duration, float delay, bool ignoreTimeScale)
    {
        Fade(fading && waiting ? nextColor : color, from, to, duration, delay, ignoreTimeScale);
    }

    static void Begin()
    {
        waiting = false;
        color = nextColor;
        alpha = duration > 0f ? from : to;
    }

    static void Advance()
    {
        if (!fading)
            return;
        float now = Time.realtimeSinceStartup;
        float dt = now - lastReal;
        lastReal = now;
        if (waiting)
        {
            delayLeft -= dt;
            if (delayLeft > 0f)
                return;
            dt = -delayLeft;
            Begin();
        }
        elapsed += dt;
        float t = duration > 0f ? Mathf.Min(elapsed / duration, 1f) : 1f;
        alpha = from + (to - from) * t;
        if (t >= 1f)
            fading = false;
    }

    /// <summary>The hidden object that advances the fade and draws the overlay.</summary>
    public class Runner : MonoBehaviour
    {
        Texture2D texture;

        void Update()
        {
            Advance();
        }

        void OnGUI()
        {
            if (alpha <= 0f)
                return;
            if (texture == null)
                texture = new Texture2D(1, 1);
            Color old = GUI.color;
            GUI.color = new Color(color.r, color.g, color.b, alpha);
            GUI.DrawTexture(new Rect(0f, 0f, Screen.width, Screen.height), texture);
            GUI.color = old;
        }
    }
}
