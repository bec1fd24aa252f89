/*
 * Plays one looping background track at a time through an AudioSource that Awake adds to this
 * object, so Volume, Play and Stop need Awake to have run first.
 */
using UnityEngine;

public class BGMManager : MonoBehaviour
{
	public AudioClip[] m_audioClip = null;		// eBGM 순서
	private AudioSource m_audioSource = null;

	private float m_fVolum = 1.0f;

	void Awake ()
	{
		m_audioSource = gameObject.AddComponent<AudioSource>();
		m_audioSource.loop = true;
		m_audioSource.playOnAwake = false;
	}

	public void Volume(float volume)
	{
		// The stored volume is applied again on every Play.
		m_fVolum = volume;
		m_audioSource.volume = m_fVolum;
	}

	public void Play( int Kind )
	{
		m_audioSource.clip = m_audioClip[Kind];
		m_audioSource.volume = m_fVolum;
		m_audioSource.Play();
	}

	public void Stop( int Kind )
	{
		// 해당 BGM 이 재생 중일 때만 멈춘다.
		if( m_audioSource.clip == m_audioClip[Kind] )
		{
			m_audioSource.Stop();
		}
	}
}
