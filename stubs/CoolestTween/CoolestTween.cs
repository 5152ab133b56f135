// Stand-in for the CoolestTween plug-in: moveTo moves a transform's position to a point over the player's time.
using UnityEngine;

public enum CTEaseType { Linear, EaseInQuad, EaseOutQuad, EaseInOutQuad }

public class CTweenConfig
{
    internal float delay;
    internal CTEaseType easeType = CTEaseType.Linear;

    public CTweenConfig setDelay(float delay)
    {
        this.delay = delay;
        return this;
    }

    public CTweenConfig setEaseType(CTEaseType easeType)
    {
        this.easeType = easeType;
        return this;
    }
}

public class CoolestTween
{
    public static void moveTo(Transform target, Vector3 destination, float duration, CTweenConfig config)
    {
        config = config ?? new CTweenConfig();
        float elapsed = -config.delay;
        bool started = false;
        Vector3 from = Vector3.zero;
        Player.tickers.Add(() =>
        {
            if (target == null) return false;
            elapsed += Time.deltaTime;
            if (elapsed < 0f) return true;
            if (!started) from = target.position;
            started = true;
            float t = duration > 0f ? Mathf.Clamp01(elapsed / duration) : 1f;
            target.position = Vector3.Lerp(from, destination, ease(config.easeType, t));
            return t < 1f;
        });
    }

    static float ease(CTEaseType type, float t)
    {
        switch (type)
        {
            case CTEaseType.EaseInQuad: return t * t;
            case CTEaseType.EaseOutQuad: return t * (2f - t);
            case CTEaseType.EaseInOutQuad: return t < 0.5f ? 2f * t * t : -1f + (4f - 2f * t) * t;
            default: return t;
        }
    }
}
