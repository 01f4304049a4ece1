// Stand-in for PotaTween, the tween component the game uses (outside code, not shipped here).
// Only the members that src/ calls, plus plain public configuration for the player's scene builders.
using System;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

/// <summary>Axis for PotaTween.SetPosition(axis, from, to).</summary>
public enum TweenAxis { X, Y }

/// <summary>Easing equations (only those the game calls, plus Linear, the default).</summary>
public static class Ease
{
    public enum Equation { Linear, InSine, OutSine, InBack, OutBack }

    /// <summary>Eased value of t (0..1).</summary>
    public static float Evaluate(Equation equation, float t)
    {
        const float s = 1.70158f;
        switch (equation)
        {
            case Equation.InSine: return 1f - (float)Math.Cos(t * Math.PI / 2);
            case Equation.OutSine: return (float)Math.Sin(t * Math.PI / 2);
            case Equation.InBack: return t * t * ((s + 1) * t - s);
            case Equation.OutBack: t -= 1; return t * t * ((s + 1) * t + s) + 1;
            default: return t;
        }
    }
}

/// <summary>
/// Tweens its own GameObject over simulated time (Time.deltaTime, in Update).
/// How a scene builder sets one up (all plain public fields; or the chaining Set* calls):
/// <code>
/// var t = go.AddComponent&lt;PotaTween&gt;();          // or PotaTween.Create(go, id / tag)
/// t.Duration = 0.5f; t.Delay = 0; t.EaseEquation = Ease.Equation.OutBack; t.Id = 1; t.Tag = "Popup";
/// t.Scale.Enabled = true; t.Scale.From = Vector3.zero; t.Scale.To = Vector3.one;
/// t.Alpha.Enabled = true; t.Alpha.From = 0; t.Alpha.To = 1;   // Graphic.color.a (or the Renderer's material)
/// t.Position.Enabled = true; t.Position.IsLocal = true; t.Position.From = ...; t.Position.To = ...;
/// t.Position.AxisOnly = true; t.Position.Axis = TweenAxis.X;  // move one axis only (From.x/To.x etc.)
/// t.Rotation / t.Color (From, To, Property) likewise; LoopsNumber = 3 to loop; PlayOnStart to play at Start.
/// </code>
/// Colour and alpha go to the Graphic on the object when there is one, else to the Renderer's material
/// property (Property, "_Color" by default). Play/Reverse call their callback once all loops end;
/// onComplete fires after every loop with LoopCount the loop just finished (0-based).
/// </summary>
public class PotaTween : MonoBehaviour
{
    [Serializable]
    public struct TweenVector
    {
        public bool Enabled;
        public Vector3 From;
        public Vector3 To;
        /// <summary>Position and rotation: local instead of world.</summary>
        public bool IsLocal;
        /// <summary>From/To are added to the value the object had when the tween first ran.</summary>
        public bool IsRelative;
        /// <summary>Move only Axis (the other components are left as they are).</summary>
        public bool AxisOnly;
        public TweenAxis Axis;
    }

    [Serializable]
    public struct TweenColor
    {
        public bool Enabled;
        public UnityEngine.Color From;
        public UnityEngine.Color To;
        /// <summary>Material property, used when the object has a Renderer and no Graphic.</summary>
        public string Property;
    }

    [Serializable]
    public struct TweenAlpha
    {
        public bool Enabled;
        public float From;
        public float To;
        public bool IsRelative;
        public string Property;
    }

    [Serializable]
    public class TweenEvent : UnityEvent<PotaTween> { }

    public int Id;
    public string Tag;
    public float Duration = 1f;
    public float Delay;
    public Ease.Equation EaseEquation = Ease.Equation.Linear;
    /// <summary>How many times the tween runs per Play/Reverse (1 = once).</summary>
    public int LoopsNumber = 1;
    public bool PlayOnStart;

    public TweenVector Position;
    public TweenVector Rotation;
    public TweenVector Scale;
    public TweenColor Color;
    public TweenAlpha Alpha;

    public TweenEvent onComplete = new TweenEvent();

    /// <summary>The loop running now, or the one just finished while onComplete runs (0-based).</summary>
    public int LoopCount { get; private set; }
    public bool IsPlaying { get; private set; }
    public bool IsReversed { get; private set; }

    private float _elapsed;
    private Action _callback;
    private int _run;
    private bool _baseTaken;
    private Vector3 _basePosition, _baseRotation, _baseScale;
    private float _baseAlpha;

    // ---- creation and lookup ----

    public static PotaTween Create(GameObject gameObject, int id)
    {
        PotaTween tween = gameObject.AddComponent<PotaTween>();
        tween.Id = id;
        return tween;
    }

    public static PotaTween Create(GameObject gameObject, string tag)
    {
        PotaTween tween = gameObject.AddComponent<PotaTween>();
        tween.Tag = tag;
        return tween;
    }

    /// <summary>The tween with that id on the object, or null.</summary>
    public static PotaTween Get(GameObject gameObject, int id)
    {
        foreach (PotaTween tween in gameObject.GetComponents<PotaTween>())
        {
            if (tween.Id == id) return tween;
        }
        return null;
    }

    /// <summary>Plays every tween with that tag on this object and its active children.</summary>
    public void PlayWithTag(string tag)
    {
        foreach (PotaTween tween in gameObject.GetComponentsInChildren<PotaTween>())
        {
            if (tween.Tag == tag) tween.Play();
        }
    }

    // ---- configuration (chaining) ----

    public PotaTween SetPosition(Vector3 from, Vector3 to, bool isLocal = false, bool isRelative = false)
    {
        Position = new TweenVector { Enabled = true, From = from, To = to, IsLocal = isLocal, IsRelative = isRelative };
        return this;
    }

    public PotaTween SetPosition(TweenAxis axis, float from, float to, bool isLocal = false, bool isRelative = false)
    {
        Vector3 f = WithAxis(Vector3.zero, axis, from), t = WithAxis(Vector3.zero, axis, to);
        Position = new TweenVector { Enabled = true, From = f, To = t, IsLocal = isLocal, IsRelative = isRelative, AxisOnly = true, Axis = axis };
        return this;
    }

    public PotaTween SetRotation(Vector3 from, Vector3 to, bool isLocal = false, bool isRelative = false)
    {
        Rotation = new TweenVector { Enabled = true, From = from, To = to, IsLocal = isLocal, IsRelative = isRelative };
        return this;
    }

    public PotaTween SetScale(Vector3 from, Vector3 to, bool isRelative = false)
    {
        Scale = new TweenVector { Enabled = true, From = from, To = to, IsLocal = true, IsRelative = isRelative };
        return this;
    }

    public PotaTween SetColor(UnityEngine.Color from, UnityEngine.Color to, string property = null)
    {
        Color = new TweenColor { Enabled = true, From = from, To = to, Property = property };
        return this;
    }

    public PotaTween SetAlpha(float from, float to, bool isRelative = false, string property = null)
    {
        Alpha = new TweenAlpha { Enabled = true, From = from, To = to, IsRelative = isRelative, Property = property };
        return this;
    }

    public PotaTween SetDelay(float delay) { Delay = delay; return this; }

    public PotaTween SetDuration(float duration) { Duration = duration; return this; }

    public PotaTween SetEaseEquation(Ease.Equation equation) { EaseEquation = equation; return this; }

    // ---- running ----

    void Start()
    {
        if (PlayOnStart && !IsPlaying) Play();
    }

    /// <summary>Runs From to To (restarts if already playing); callback once all loops end.</summary>
    public void Play(Action callback = null) { Begin(false, callback); }

    /// <summary>Runs To to From (restarts if already playing); callback once all loops end.</summary>
    public void Reverse(Action callback = null) { Begin(true, callback); }

    /// <summary>Halts where it is; the callback is dropped.</summary>
    public void Stop()
    {
        IsPlaying = false;
        _callback = null;
        _run++;
    }

    /// <summary>Stops and jumps to the From state.</summary>
    public void InitialState()
    {
        Stop();
        Apply(0);
    }

    /// <summary>Stops and jumps to the To state.</summary>
    public void FinalState()
    {
        Stop();
        Apply(1);
    }

    private void Begin(bool reversed, Action callback)
    {
        _run++;
        IsReversed = reversed;
        IsPlaying = true;
        _callback = callback;
        _elapsed = 0;
        LoopCount = 0;
        Apply(reversed ? 1 : 0);
    }

    void Update()
    {
        if (!IsPlaying) return;
        _elapsed += Time.deltaTime;
        if (_elapsed < Delay) return;

        float t = Duration > 0 ? Math.Min(1f, (_elapsed - Delay) / Duration) : 1f;
        float eased = Ease.Evaluate(EaseEquation, t);
        Apply(IsReversed ? 1f - eased : eased);
        if (t < 1f) return;

        // One loop done.
        int run = _run;
        onComplete.Invoke(this);
        if (run != _run) return; // a listener restarted or stopped this tween

        if (LoopCount + 1 < LoopsNumber)
        {
            LoopCount++;
            _elapsed = Delay;
            Apply(IsReversed ? 1 : 0);
            return;
        }

        IsPlaying = false;
        Action callback = _callback;
        _callback = null;
        if (callback != null) callback();
    }

    /// <summary>Puts the object at point k between From (0) and To (1) of every enabled property.</summary>
    private void Apply(float k)
    {
        Transform tr = transform;
        if (!_baseTaken)
        {
            _baseTaken = true;
            _basePosition = Position.IsLocal ? tr.localPosition : tr.position;
            _baseRotation = Rotation.IsLocal ? tr.localEulerAngles : tr.eulerAngles;
            _baseScale = tr.localScale;
            _baseAlpha = CurrentColor().a;
        }

        if (Position.Enabled)
        {
            Vector3 current = Position.IsLocal ? tr.localPosition : tr.position;
            Vector3 v = Mix(Position, current, _basePosition, k);
            if (Position.IsLocal) tr.localPosition = v; else tr.position = v;
        }
        if (Rotation.Enabled)
        {
            Vector3 current = Rotation.IsLocal ? tr.localEulerAngles : tr.eulerAngles;
            Vector3 v = Mix(Rotation, current, _baseRotation, k);
            if (Rotation.IsLocal) tr.localEulerAngles = v; else tr.eulerAngles = v;
        }
        if (Scale.Enabled)
        {
            tr.localScale = Mix(Scale, tr.localScale, _baseScale, k);
        }
        if (Color.Enabled || Alpha.Enabled)
        {
            UnityEngine.Color c = CurrentColor();
            if (Color.Enabled)
            {
                UnityEngine.Color f = Color.From, t = Color.To;
                c = new UnityEngine.Color(Clamp01(Lerp(f.r, t.r, k)), Clamp01(Lerp(f.g, t.g, k)), Clamp01(Lerp(f.b, t.b, k)), Clamp01(Lerp(f.a, t.a, k)));
            }
            if (Alpha.Enabled)
            {
                c.a = Clamp01(Lerp(Alpha.From, Alpha.To, k) + (Alpha.IsRelative ? _baseAlpha : 0f));
            }
            SetCurrentColor(c);
        }
    }

    private static Vector3 Mix(TweenVector p, Vector3 current, Vector3 baseValue, float k)
    {
        Vector3 v = p.From + (p.To - p.From) * k;
        if (p.IsRelative) v = v + baseValue;
        if (!p.AxisOnly) return v;
        float a = p.Axis == TweenAxis.X ? v.x : v.y;
        return WithAxis(current, p.Axis, a);
    }

    private static Vector3 WithAxis(Vector3 v, TweenAxis axis, float value)
    {
        if (axis == TweenAxis.X) v.x = value;
        else v.y = value;
        return v;
    }

    private static float Lerp(float a, float b, float k) { return a + (b - a) * k; }

    // Colours stay in 0..1 even when a Back ease overshoots.
    private static float Clamp01(float v) { return v < 0 ? 0 : v > 1 ? 1 : v; }

    private string MaterialProperty()
    {
        if (!string.IsNullOrEmpty(Color.Property)) return Color.Property;
        if (!string.IsNullOrEmpty(Alpha.Property)) return Alpha.Property;
        return "_Color";
    }

    private Renderer TargetRenderer()
    {
        Renderer renderer = GetComponent<Renderer>();
        return renderer != null ? renderer : GetComponentInChildren<Renderer>();
    }

    private UnityEngine.Color CurrentColor()
    {
        Graphic graphic = GetComponent<Graphic>();
        if (graphic != null) return graphic.color;
        Renderer renderer = TargetRenderer();
        if (renderer != null) return renderer.material.GetColor(MaterialProperty());
        return UnityEngine.Color.white;
    }

    private void SetCurrentColor(UnityEngine.Color c)
    {
        Graphic graphic = GetComponent<Graphic>();
        if (graphic != null) { graphic.color = c; return; }
        Renderer renderer = TargetRenderer();
        if (renderer != null) renderer.material.SetColor(MaterialProperty(), c);
    }
}
