/*
 * Plays audio through three AudioSources added at start. Source 0 loops and serves Play and Stop,
 * source 1 plays overlapping one-shots, and source 2 starts a clip only when it is idle. A clip is
 * picked by casting eSound to an index into m_audioClip, so that array must follow the enum's
 * order.
 */
using UnityEngine;

public class SoundManager : MonoBehaviour
{
	public AudioClip[] m_audioClip = null;
	private AudioSource[] m_audioSource = new AudioSource[3];
	
	private float m_fVolum = 1.0f;
	
	// Use this for initialization
	void Start ()
	{
	 	m_audioSource[0] = gameObject.AddComponent( "AudioSource" ) as AudioSource;
		m_audioSource[0].loop = true;
		m_audioSource[0].playOnAwake = false;
		
		m_audioSource[1] = gameObject.AddComponent( "AudioSource" ) as AudioSource;
		m_audioSource[1].loop = false;
		m_audioSource[1].playOnAwake = false;
		
		m_audioSource[2] = gameObject.AddComponent( "AudioSource" ) as AudioSource;
		m_audioSource[2].loop = false;
		m_audioSource[2].playOnAwake = false;
		
		// Requires at least three clips in m_audioClip.
		m_audioSource[0].clip = m_audioClip[0];		
		m_audioSource[1].clip = m_audioClip[1];
		m_audioSource[2].clip = m_audioClip[2];
	}

	public void Volume(float volume)
	{
		m_fVolum = volume;
		
		m_audioSource[0].volume = m_fVolum;
		m_audioSource[1].volume = m_fVolum;
		m_audioSource[2].volume = m_fVolum;
	}
	
	public void Play( eSound Kind )
	{
		m_audioSource[0].clip = m_audioClip[(int)Kind];
		m_audioSource[0].Play();
	}

	public void Stop( eSound Kind )
	{
		// Stops source 0 whatever it was playing; the clip swap only changes what a later Play
		// would resume.
		m_audioSource[0].clip = m_audioClip[(int)Kind];
		m_audioSource[0].Stop();
	}

	public void AllStop()
	{
		for( int i = 0 ; i < m_audioClip.Length ; i++ )
		{
			m_audioSource[0].clip = m_audioClip[i];
			m_audioSource[0].Stop();
		}
	}

	public void PlayOneShot(eSound Kind)
	{
		// The scale passed here multiplies with the source volume that Volume also sets, so after
		// Volume(0.5f) a one-shot plays at 0.25.
		m_audioSource[1].PlayOneShot(m_audioClip[(int)Kind], m_fVolum);
	}
	
	public void PlayOneSound(eSound Kind)
	{
		// A request that comes while this source is busy is dropped, not queued.
		if(m_audioSource[2].isPlaying == true)
			return;
		
		m_audioSource[2].clip = m_audioClip[(int)Kind];
		m_audioSource[2].Play();
	}
}
