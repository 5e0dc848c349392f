// Stand-in for the game engine's audio (UnityEngine, UnityEngine.Audio): clips with samples, sources that play by the clock, the listener and the mixer.
using System.Collections.Generic;

namespace UnityEngine
{
	public class AudioClip : Object
	{
		float[] data;
		int channels, frequency;

		public static AudioClip Create(string name, int lengthSamples, int channels, int frequency, bool stream)
		{
			return new AudioClip { name = name, data = new float[lengthSamples * channels], channels = channels, frequency = frequency };
		}

		public float length { get { return data.Length / channels / (float)frequency; } }

		public bool SetData(float[] samples, int offsetSamples)
		{
			System.Array.Copy(samples, 0, data, offsetSamples * channels, System.Math.Min(samples.Length, data.Length - offsetSamples * channels));
			return true;
		}

		internal float Sample(float seconds, int index, int channel)
		{
			int frame = (int)(seconds * frequency) + index;
			return frame >= 0 && frame * channels + channel < data.Length ? data[frame * channels + channel] : 0f;
		}
	}

	/// <summary>Plays for the clip's length divided by the pitch from the start time, or until stopped when looped.</summary>
	public class AudioSource : Behaviour
	{
		public AudioClip clip;
		public float volume = 1f;
		public float pitch = 1f;
		public bool loop;
		public float time;
		bool playing;
		float startedAt;

		public void Play()
		{
			playing = true;
			startedAt = EngineHost.realTime;
		}

		public void Stop() { playing = false; }

		float position { get { return time + (EngineHost.realTime - startedAt) * pitch; } }

		public bool isPlaying { get { return playing && clip != null && (loop || position < clip.length); } }

		/// <summary>The clip's samples at the play position times the volume; zeros when nothing plays.</summary>
		public void GetOutputData(float[] samples, int channel)
		{
			bool sounding = isPlaying;
			for (int i = 0; i < samples.Length; i++)
			{
				samples[i] = sounding ? clip.Sample(loop ? position % clip.length : position, i, channel) * volume : 0f;
			}
		}
	}

	public static class AudioListener
	{
		public static float volume { get; set; } = 1f;
	}
}

namespace UnityEngine.Audio
{
	public class AudioMixer : Object
	{
		Dictionary<string, float> parameters = new Dictionary<string, float>();

		public bool SetFloat(string name, float value)
		{
			parameters[name] = value;
			return true;
		}

		public bool GetFloat(string name, out float value) { return parameters.TryGetValue(name, out value); }
	}
}
