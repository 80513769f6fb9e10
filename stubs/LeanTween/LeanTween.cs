// Stand-in for the LeanTween tweening plug-in: move, scale, value, rotateAround and delayedCall,
// with the LTDescr settings chained on them. The engine stand-in's frame loop runs the tweens on
// simulated time; every ease is linear.
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.StandIn;

public enum LeanTweenType
{
	linear,
	easeOutQuad,
	easeOutCubic,
	easeSpring
}

// One running tween. It starts after its delay, takes the values it starts from at that moment,
// and stops when it ends, when it is cancelled or when its object is destroyed.
public class LTDescr
{
	public int id { get; internal set; }

	internal UnityEngine.Object target;
	internal bool hasTarget;
	internal float delay, time, elapsed;
	internal bool started, done, ignoreTimeScale;
	internal int repeat = 1;
	// Takes the start values and gives what sets the values for a progress from 0 to 1; it returns
	// the value passed to the update callback.
	internal Func<Func<float, float>> begin;
	Func<float, float> apply;
	internal Action call;
	Action<float> onUpdate;
	Action onComplete;

	public LTDescr setDelay(float delay) { this.delay = delay; return this; }

	public LTDescr setEase(LeanTweenType easeType) { return this; }

	public LTDescr setEaseOutBounce() { return this; }

	public LTDescr setEaseOutElastic() { return this; }

	public LTDescr setEaseOutQuad() { return this; }

	public LTDescr setEaseSpring() { return this; }

	// The tween runs on real time, also while the game's time is slowed or stopped.
	public LTDescr setIgnoreTimeScale(bool useUnScaledTime) { ignoreTimeScale = useUnScaledTime; return this; }

	public LTDescr setOnComplete(Action onComplete) { this.onComplete = onComplete; return this; }

	public LTDescr setOnUpdate(Action<float> onUpdate) { this.onUpdate = onUpdate; return this; }

	// The number of runs; a negative one repeats for ever. Each run starts again from the start values.
	public LTDescr setRepeat(int repeat) { this.repeat = repeat; return this; }

	internal void Step()
	{
		if (hasTarget && target == null) {
			done = true;
			return;
		}
		float dt = ignoreTimeScale ? Time.unscaledDeltaTime : Time.deltaTime;
		if (!started) {
			delay -= dt;
			if (delay > 1e-5f) return;
			dt = Math.Max(0f, -delay);
			started = true;
			apply = begin();
		}
		elapsed += dt;
		float progress = time > 0f ? Mathf.Clamp01(elapsed / time) : 1f;
		float value = apply(progress);
		if (onUpdate != null) onUpdate(value);
		if (progress < 1f) return;
		if (repeat < 0 || --repeat > 0) {
			elapsed = 0f;
			return;
		}
		done = true;
		if (call != null) call();
		if (onComplete != null) onComplete();
	}
}

public static class LeanTween
{
	static List<LTDescr> tweens = new List<LTDescr>();
	static int lastId;
	static bool hooked;

	static LTDescr Add(UnityEngine.Object target, float time, Func<Func<float, float>> begin)
	{
		if (!hooked) {
			hooked = true;
			Engine.AddFrameHook(Update);
			Engine.Resetting += () => tweens.Clear();
		}
		LTDescr d = new LTDescr { id = ++lastId, target = target, hasTarget = target != null, time = time, begin = begin };
		tweens.Add(d);
		return d;
	}

	// A tween added while the tweens run starts in the next frame.
	static void Update()
	{
		foreach (LTDescr d in tweens.ToArray())
			if (!d.done) d.Step();
		tweens.RemoveAll(d => d.done);
	}

	// Moves the object's world position.
	public static LTDescr move(GameObject gameObject, Vector3 to, float time)
	{
		Transform tr = gameObject.transform;
		return Add(gameObject, time, () => {
			Vector3 from = tr.position;
			return p => { tr.position = Vector3.Lerp(from, to, p); return p; };
		});
	}

	// Moves the element's anchored position.
	public static LTDescr move(RectTransform rectTransform, Vector3 to, float time)
	{
		return Add(rectTransform, time, () => {
			Vector3 from = rectTransform.anchoredPosition;
			return p => { rectTransform.anchoredPosition = Vector3.Lerp(from, to, p); return p; };
		});
	}

	public static LTDescr scale(GameObject gameObject, Vector3 to, float time)
	{
		Transform tr = gameObject.transform;
		return Add(gameObject, time, () => {
			Vector3 from = tr.localScale;
			return p => { tr.localScale = Vector3.Lerp(from, to, p); return p; };
		});
	}

	// Scales the element's width and height.
	public static LTDescr scale(RectTransform rectTransform, Vector2 to, float time)
	{
		return Add(rectTransform, time, () => {
			Vector3 from = rectTransform.localScale;
			return p => {
				rectTransform.localScale = new Vector3(Mathf.Lerp(from.x, to.x, p), Mathf.Lerp(from.y, to.y, p), from.z);
				return p;
			};
		});
	}

	// Runs from one number to another, passing each step's number to setOnUpdate's callback.
	public static LTDescr value(GameObject gameObject, float from, float to, float time)
	{
		return Add(gameObject, time, () => p => Mathf.Lerp(from, to, p));
	}

	// Turns the object by the given degrees around an axis of its own.
	public static LTDescr rotateAround(GameObject gameObject, Vector3 axis, float add, float time)
	{
		Transform tr = gameObject.transform;
		return Add(gameObject, time, () => {
			Quaternion from = tr.localRotation;
			return p => { tr.localRotation = from * Quaternion.AngleAxis(add * p, axis); return p; };
		});
	}

	public static LTDescr delayedCall(float delayTime, Action callback)
	{
		LTDescr d = Add(null, 0f, () => p => p);
		d.delay = delayTime;
		d.call = callback;
		return d;
	}

	public static void cancel(int id)
	{
		foreach (LTDescr d in tweens)
			if (d.id == id) d.done = true;
	}
}
