// Stand-in for the LeanTween tween library, written from the calls of GameGUI and MainMenuScript:
// LTRect, LeanTween.alpha and move, LTDescr and LeanTweenType. A tween runs over scaled game time
// from the value it finds when it starts, eased, then calls its completion with its parameter. Its
// frames come from the Update of a hidden runner object that outlives scene loads.
using System;
using System.Collections.Generic;
using UnityEngine;

public enum LeanTweenType { linear, easeOutQuad }

public class LTRect
{
	public Rect rect;
	public float alpha = 1;

	public LTRect(float x, float y, float width, float height)
	{
		rect = new Rect(x, y, width, height);
	}
}

public class LTDescr
{
	internal LTRect target;
	internal bool moves;
	internal Vector2 from, to;
	internal float time, delay, passed;
	internal bool begun;
	internal LeanTweenType ease = LeanTweenType.linear;
	internal Action<object> onComplete;
	internal object onCompleteParam;

	public LTDescr setEase(LeanTweenType easeType)
	{
		ease = easeType;
		return this;
	}

	public LTDescr setDelay(float delay)
	{
		this.delay = delay;
		return this;
	}

	public LTDescr setOnComplete(Action<object> onComplete)
	{
		this.onComplete = onComplete;
		return this;
	}

	public LTDescr setOnCompleteParam(object onCompleteParam)
	{
		this.onCompleteParam = onCompleteParam;
		return this;
	}

	// Advances by dt; true when done.
	internal bool Advance(float dt)
	{
		if (delay > 0)
		{
			delay -= dt;
			if (delay > 0)
				return false;
			dt = -delay;
		}
		if (!begun)
		{
			begun = true;
			from = moves ? new Vector2(target.rect.x, target.rect.y) : new Vector2(target.alpha, 0);
		}
		passed += dt;
		float k = time <= 0 ? 1 : Math.Min(1, passed / time);
		if (ease == LeanTweenType.easeOutQuad)
			k = k * (2 - k);
		if (moves)
		{
			target.rect.x = from.x + (to.x - from.x) * k;
			target.rect.y = from.y + (to.y - from.y) * k;
		}
		else
			target.alpha = from.x + (to.x - from.x) * k;
		if (passed < time)
			return false;
		if (onComplete != null)
			onComplete(onCompleteParam);
		return true;
	}
}

public static class LeanTween
{
	static readonly List<LTDescr> tweens = new List<LTDescr>();
	static LeanTweenRunner runner;

	public static LTDescr alpha(LTRect ltRect, float to, float time)
	{
		return Add(new LTDescr { target = ltRect, to = new Vector2(to, 0), time = time });
	}

	public static LTDescr move(LTRect ltRect, Vector2 to, float time)
	{
		return Add(new LTDescr { target = ltRect, moves = true, to = to, time = time });
	}

	static LTDescr Add(LTDescr tween)
	{
		if (runner == null)
		{
			GameObject hidden = new GameObject("~LeanTween");
			UnityEngine.Object.DontDestroyOnLoad(hidden);
			runner = hidden.AddComponent<LeanTweenRunner>();
			tweens.Clear();
		}
		tweens.Add(tween);
		return tween;
	}

	internal static void Update()
	{
		foreach (LTDescr tween in tweens.ToArray())
			if (tween.Advance(Time.deltaTime))
				tweens.Remove(tween);
	}
}

public class LeanTweenRunner : MonoBehaviour
{
	public virtual void Update()
	{
		LeanTween.Update();
	}
}
