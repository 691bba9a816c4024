// Stand-in for the GoKit tween library: Go.to with a GoTweenConfig (localPosition, scale, ease curve,
// onComplete) and Transform.scaleTo. Tweens run over the frames and call onComplete at the end.
using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// AbstractGoTween has no members in this stub, whereas GoKit's own class offers playback controls
/// such as play, pause and complete.
/// </summary>
public class AbstractGoTween { }

public class GoTween : AbstractGoTween
{
    internal Transform target;
    internal float duration, elapsed;
    internal GoTweenConfig config;
    Vector3 startPosition, startScale;

    internal GoTween(Transform target, float duration, GoTweenConfig config)
    {
        this.target = target;
        this.duration = duration;
        this.config = config;
        startPosition = target.localPosition;
        startScale = target.localScale;
    }

    internal bool Advance(float deltaTime)
    {
        if (!target) return false;
        elapsed = Mathf.Clamp(elapsed + deltaTime, 0, duration);
        float t = duration <= 0 ? 1 : elapsed / duration;
        if (config.curve != null && config.curve.keys.Length > 0) t = config.curve.Evaluate(t);
        if (config.position.HasValue) target.localPosition = Vector3.LerpUnclamped(startPosition, config.position.Value, t);
        if (config.scale.HasValue) target.localScale = Vector3.LerpUnclamped(startScale, Vector3.one * config.scale.Value, t);
        if (elapsed < duration) return true;
        config.complete?.Invoke(this);
        return false;
    }
}

public class GoTweenConfig
{
    internal Vector3? position;
    internal float? scale;
    internal AnimationCurve curve;
    internal Action<AbstractGoTween> complete;

    public GoTweenConfig localPosition(Vector3 endValue) { position = endValue; return this; }
    public GoTweenConfig scaleTo(float endValue) { scale = endValue; return this; }
    public GoTweenConfig setEaseCurve(AnimationCurve easeCurve) { curve = easeCurve; return this; }
    public GoTweenConfig onComplete(Action<AbstractGoTween> onComplete) { complete = onComplete; return this; }
}

public class Go : MonoBehaviour
{
    static Go instance;
    readonly List<GoTween> tweens = new List<GoTween>();

    public static GoTween to(Transform target, float duration, GoTweenConfig config)
    {
        if (!instance)
        {
            instance = new GameObject("GoKit").AddComponent<Go>();
            DontDestroyOnLoad(instance);
        }
        var tween = new GoTween(target, duration, config);
        instance.tweens.Add(tween);
        return tween;
    }

    void Update()
    {
        foreach (GoTween tween in tweens.ToArray())
            if (!tween.Advance(Time.deltaTime)) tweens.Remove(tween);
    }
}

public static class GoKitTweenExtensions
{
    public static GoTween scaleTo(this Transform self, float duration, float endValue)
    {
        return Go.to(self, duration, new GoTweenConfig().scaleTo(endValue));
    }
}
