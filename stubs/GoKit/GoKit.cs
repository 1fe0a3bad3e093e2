// Stand-in for GoKit: tweens that move a target's position, scale or named int property frame by frame.
using System;
using System.Collections.Generic;
using System.Reflection;
using UnityEngine;

/// <summary>
/// There are only two ease types here; GoKit's own GoEaseType offers many more.
/// </summary>
public enum GoEaseType { Linear, QuadInOut }

public static class Go {
	public static GoTween to(object target, float duration, GoTweenConfig config) {
		var tween = new GoTween(target, duration, config);
		tween.restart();
		return tween;
	}
}

/// <summary>
/// Only position, localScale and int properties can be tweened here; GoKit's config also offers
/// rotation, float, colour and other properties.
/// </summary>
public class GoTweenConfig {
	internal readonly List<(string name, object end)> props = new List<(string, object)>();
	internal GoEaseType ease;
	GoTweenConfig Add(string name, object end) { props.Add((name, end)); return this; }
	public GoTweenConfig position(Vector3 end) => Add("position", end);
	public GoTweenConfig scale(Vector3 end) => Add("localScale", end);
	public GoTweenConfig intProp(string propName, int endValue) => Add(propName, endValue);
	public GoTweenConfig setEaseType(GoEaseType e) { ease = e; return this; }
}

public class GoTween {
	readonly object target;
	readonly float duration;
	readonly GoTweenConfig config;
	readonly MemberInfo[] members;
	object[] from;
	float elapsed;
	bool running;
	Action<GoTween> onComplete;

	internal GoTween(object target, float duration, GoTweenConfig config) {
		this.target = target; this.duration = duration; this.config = config;
		var type = target.GetType();
		members = config.props.ConvertAll(p => (MemberInfo)type.GetProperty(p.name) ?? type.GetField(p.name)
			?? throw new MissingMemberException(type.Name, p.name)).ToArray();
	}

	public GoTween setOnCompleteHandler(Action<GoTween> handler) { onComplete = handler; return this; }

	public void restart() {
		from = Array.ConvertAll(members, m => m is PropertyInfo p ? p.GetValue(target) : ((FieldInfo)m).GetValue(target));
		elapsed = 0;
		if (!running) { running = true; Engine.EveryFrame(Tick); }
	}

	bool Tick() {
		if (target is UnityEngine.Object o && o == null) return running = false;
		elapsed += Time.deltaTime;
		float k = duration > 0 ? Math.Min(elapsed / duration, 1f) : 1f;
		if (config.ease == GoEaseType.QuadInOut) k = k < .5f ? 2 * k * k : 1 - 2 * (1 - k) * (1 - k);
		for (int i = 0; i < members.Length; i++) {
			object a = from[i], b = config.props[i].end;
			object v = k >= 1 ? b : a is int n ? (int)Math.Round(n + ((int)b - n) * (double)k) : Vector3.Lerp((Vector3)a, (Vector3)b, k);
			if (members[i] is PropertyInfo p) p.SetValue(target, v); else ((FieldInfo)members[i]).SetValue(target, v);
		}
		if (k < 1) return true;
		running = false;
		onComplete?.Invoke(this);
		return false;
	}
}
