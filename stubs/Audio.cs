// Stand-in for the Unity engine: clips that hold samples and sources that play them on the game clock.
using System;

namespace UnityEngine
{
	public class AudioClip : Object
	{
		internal float[] data = new float[0];
		internal int channels = 1, frequency = 44100;

		public int samples { get { return data.Length / channels; } }
		public float length { get { return (float)samples / frequency; } }

		public static AudioClip Create(string name, int lengthSamples, int channels, int frequency, bool stream)
		{
			AudioClip clip = new AudioClip { channels = channels, frequency = frequency, data = new float[lengthSamples * channels] };
			clip.name = name;
			return clip;
		}

		public bool SetData(float[] data, int offsetSamples)
		{
			Array.Copy(data, 0, this.data, offsetSamples * channels, Math.Min(data.Length, this.data.Length - offsetSamples * channels));
			return true;
		}
	}

	public class AudioSource : Behaviour
	{
		public AudioClip clip;
		public float pitch = 1;
		/// <summary>The play position in seconds.</summary>
		public float time;
		bool playing;

		public bool isPlaying { get { return playing; } }

		public void Play()
		{
			time = 0;
			playing = clip != null;
		}

		public void Stop()
		{
			playing = false;
			time = 0;
		}

		/// <summary>The play position runs with the game clock and stops at the clip's end.</summary>
		internal void Advance(float deltaTime)
		{
			if (!playing) return;
			if (clip == null) playing = false;
			else time = Math.Min(time + deltaTime, clip.length);
			playing = playing && time < clip.length;
		}

		/// <summary>The samples of one channel that end at the play position; zeros where the clip has none.</summary>
		public void GetOutputData(float[] samples, int channel)
		{
			int end = clip == null ? 0 : (int)(time * clip.frequency);
			for (int i = 0; i < samples.Length; i++)
			{
				int index = end - samples.Length + i;
				samples[i] = playing && index >= 0 && index < clip.samples ? clip.data[index * clip.channels + channel] : 0;
			}
		}

		/// <summary>A one-shot: the clip goes on Engine.oneShots.</summary>
		public static void PlayClipAtPoint(AudioClip clip, Vector3 position, float volume = 1)
		{
			Engine.oneShots.Add(clip);
		}
	}
}
