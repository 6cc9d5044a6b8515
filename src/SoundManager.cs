using UnityEngine;

/// <summary>
/// Plays the clips under Resources/Sounds on a few AudioSource channels.
/// </summary>
public class SoundManager : MonoBehaviour
{
	// consts
	private const int NUM_CHANNELS = 8;

	// members
	private AudioSource[] _channels;

	// Initialization
	void Awake()
	{
		_channels = new AudioSource[NUM_CHANNELS];
		for (int i = 0; i < NUM_CHANNELS; i ++)
		{
			_channels[i] = this.gameObject.AddComponent<AudioSource>();
		}
	}

	// plays a clip on the first free channel; with every channel busy the sound is dropped
	public void PlaySound(string name, float volume, bool loop)
	{
		for (int i = 0; i < NUM_CHANNELS; i ++)
		{
			if (!_channels[i].isPlaying)
			{
				_channels[i].clip = (AudioClip) Resources.Load("Sounds/" + name);
				_channels[i].volume = volume;
				_channels[i].loop = loop;
				_channels[i].Play();
				return;
			}
		}
	}

	// stops every channel
	public void StopAllChannels()
	{
		for (int i = 0; i < NUM_CHANNELS; i ++)
		{
			_channels[i].Stop();
		}
	}
}
