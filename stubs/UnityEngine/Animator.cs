// Stand-in for the Unity engine's Mecanim animator (UnityEngine): parameters, and a controller of states (full name, tag, length,
// float curves that drive parameters of the same name) and transitions on parameter conditions or at a state's end.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
	public struct Keyframe
	{
		public float time, value;
		public Keyframe(float time, float value) { this.time = time; this.value = value; }
	}

	public class AnimationCurve
	{
		public Keyframe[] keys;
		public AnimationCurve(params Keyframe[] keys) { this.keys = keys; }
		public float Evaluate(float t)
		{
			if (keys.Length == 0) return 0;
			if (t <= keys[0].time) return keys[0].value;
			for (int i = 1; i < keys.Length; i++)
				if (t <= keys[i].time) { Keyframe a = keys[i - 1], b = keys[i]; return b.time == a.time ? b.value : a.value + (b.value - a.value) * (t - a.time) / (b.time - a.time); }
			return keys[keys.Length - 1].value;
		}
	}

	public class AnimatorState
	{
		public string name, tag = "";
		public float length = 1;
		public bool loop;
		public Dictionary<string, AnimationCurve> curves = new Dictionary<string, AnimationCurve>();
	}

	public enum AnimatorConditionMode { If, IfNot, Greater, Less, Equals, NotEqual }

	public class AnimatorCondition
	{
		public AnimatorConditionMode mode;
		public string parameter;
		public float threshold;
	}

	// from == null: from any state (never to the state it is in).
	public class AnimatorStateTransition
	{
		public string from, to;
		public bool hasExitTime;
		public float exitTime = 1;
		public AnimatorCondition[] conditions = new AnimatorCondition[0];
	}

	public class RuntimeAnimatorController : Object
	{
		public List<AnimatorState> states = new List<AnimatorState>();
		public List<AnimatorStateTransition> transitions = new List<AnimatorStateTransition>();
	}

	public struct AnimatorStateInfo
	{
		string fullName, tag;
		public int nameHash;
		public float normalizedTime, length;
		internal AnimatorStateInfo(AnimatorState s, float t) { fullName = s.name; tag = s.tag; nameHash = Animator.StringToHash(s.name); normalizedTime = t; length = s.length; }
		public bool IsName(string n) => fullName != null && (n == fullName || fullName.EndsWith("." + n));
		public bool IsTag(string t) => tag == t;
	}

	public class Animator : Behaviour
	{
		public RuntimeAnimatorController runtimeAnimatorController;
		Dictionary<string, float> values = new Dictionary<string, float>();
		AnimatorState state;
		float time;

		public static int StringToHash(string name) { int h = 17; foreach (char c in name) h = h * 31 + c; return h == 0 ? 1 : h; }
		/// <summary>
		/// This is always zero because there is no root motion here; Unity's animator reports root
		/// motion through deltaPosition.
		/// </summary>
		public Vector3 deltaPosition => Vector3.zero;
		public string stateName => state == null ? "" : state.name; // host side: what play's look prints
		public void SetFloat(string n, float v) => values[n] = v;
		public void SetInteger(string n, int v) => values[n] = v;
		public void SetBool(string n, bool v) => values[n] = v ? 1 : 0;
		public float GetFloat(string n) => values.TryGetValue(n, out var v) ? v : 0;
		public int GetInteger(string n) => (int)GetFloat(n);
		public bool GetBool(string n) => GetFloat(n) != 0;
		/// <summary>
		/// The layer argument is ignored because there is only one layer here; Unity reads the
		/// layer given.
		/// </summary>
		public AnimatorStateInfo GetCurrentAnimatorStateInfo(int layer) => state == null ? default : new AnimatorStateInfo(state, time);
		/// <summary>
		/// Transitions switch at once here, so there is never a next state; Unity returns the
		/// target state while a transition blends.
		/// </summary>
		public AnimatorStateInfo GetNextAnimatorStateInfo(int layer) => default;
		public void ForceStateNormalizedTime(float t) => time = t;

		bool Holds(AnimatorCondition c)
		{
			float v = GetFloat(c.parameter);
			switch (c.mode)
			{
				case AnimatorConditionMode.If: return v != 0;
				case AnimatorConditionMode.IfNot: return v == 0;
				case AnimatorConditionMode.Greater: return v > c.threshold;
				case AnimatorConditionMode.Less: return v < c.threshold;
				case AnimatorConditionMode.Equals: return v == c.threshold;
				default: return v != c.threshold;
			}
		}

		internal void Tick(float dt)
		{
			var c = runtimeAnimatorController;
			if (c == null || c.states.Count == 0) return;
			// Here the first state in the list is the default; Unity's controller names its own
			// default state.
			if (state == null) state = c.states[0];
			else
			{
				time += dt / state.length;
				var go = c.transitions.FirstOrDefault(t => (t.from == null ? t.to != state.name : t.from == state.name) && (!t.hasExitTime || time >= t.exitTime) && t.conditions.All(Holds));
				// The switch is immediate with no blend; Unity cross-fades over the transition's
				// duration.
				if (go != null) { state = c.states.First(s => s.name == go.to); time = 0; }
			}
			float at = state.loop ? time - (float)Math.Floor(time) : Math.Min(time, 1);
			foreach (var n in c.states.SelectMany(s => s.curves.Keys).Distinct())
				values[n] = state.curves.TryGetValue(n, out var curve) ? curve.Evaluate(at) : 0;
		}
	}
}
