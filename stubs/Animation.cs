// Stand-in for the Unity engine: legacy Animation and Animator hold the clip or state that plays and
// the parameters set on them; nothing is drawn.
using System.Collections.Generic;

namespace UnityEngine
{
	public enum WrapMode { Default = 0, Once = 1, Loop = 2 }

	public class AnimationState
	{
		public WrapMode wrapMode;
		public float speed = 1;
	}

	public class Animation : Behaviour
	{
		Dictionary<string, AnimationState> states = new Dictionary<string, AnimationState>();
		string playing;

		public AnimationState this[string name]
		{
			get
			{
				if (!states.ContainsKey(name)) states[name] = new AnimationState();
				return states[name];
			}
		}

		public bool Play(string animation)
		{
			playing = animation;
			return true;
		}

		public bool IsPlaying(string name) { return playing == name; }
	}

	public struct AnimatorStateInfo
	{
		internal string state;
		internal float time;

		public bool IsName(string name) { return state == name; }
		/// <summary>Time in the state, over one second.</summary>
		public float normalizedTime { get { return time; } }
	}

	public class Animator : Behaviour
	{
		Dictionary<string, float> floats = new Dictionary<string, float>();
		Dictionary<string, bool> bools = new Dictionary<string, bool>();
		string state = "";
		float stateStart;

		public void SetFloat(string name, float value) { floats[name] = value; }
		public float GetFloat(string name) { return floats.ContainsKey(name) ? floats[name] : 0; }
		public void SetBool(string name, bool value) { bools[name] = value; }
		public bool GetBool(string name) { return bools.ContainsKey(name) && bools[name]; }
		/// <summary>A trigger reads back as a bool that stays set.</summary>
		public void SetTrigger(string name) { bools[name] = true; }

		public void Play(string stateName)
		{
			state = stateName;
			stateStart = Time.time;
		}

		public AnimatorStateInfo GetCurrentAnimatorStateInfo(int layerIndex)
		{
			return new AnimatorStateInfo { state = state, time = Time.time - stateStart };
		}
	}
}
