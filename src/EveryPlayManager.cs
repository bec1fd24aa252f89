/*
 * Wraps the Everyplay recording plugin for the game: while enabled it listens for recording start
 * and stop, mirrors that into GlobalData.instance.REC, and remembers whether a recording has
 * stopped. Most other methods hand the call straight to Everyplay.
 */
using UnityEngine;

public class EveryPlayManager : MonoBehaviour
{
	/// <summary>
	/// Found on the first read of instance; stays null while no EveryPlayManager is in the scene.
	/// </summary>
	private static EveryPlayManager s_instance = null;

	/// <summary>
	/// Once set it stays true; nothing here clears it.
	/// </summary>
	private bool m_bRecordingFinished = false;

	public static EveryPlayManager instance
	{
		get
		{
			if( null == s_instance )
			{
				s_instance = FindObjectOfType(typeof(EveryPlayManager)) as EveryPlayManager;
			}
			return s_instance;
		}
	}

	void OnEnable()
	{
		Everyplay.RecordingStarted += RecordingStarted;
		Everyplay.RecordingStopped += RecordingStopped;
	}

	void OnDisable()
	{
		Everyplay.RecordingStarted -= RecordingStarted;
		Everyplay.RecordingStopped -= RecordingStopped;
	}

	private void RecordingStarted()
	{
		GlobalData.instance.REC = true;
	}

	private void RecordingStopped()
	{
		m_bRecordingFinished = true;
		GlobalData.instance.REC = false;
	}

	public bool IsEveryPlay()
	{
		return Everyplay.IsSupported();
	}

	public bool IsRecording()
	{
		return Everyplay.IsRecording();
	}

	public bool IsRecordingFinished()
	{
		return m_bRecordingFinished;
	}

	public bool IsFaceCamRecording()
	{
		return Everyplay.FaceCamIsVideoRecordingSupported();
	}

	public void StartRecording()
	{
		Everyplay.StartRecording();
	}

	public void StopRecording()
	{
		Everyplay.StopRecording();
	}

	public void ShowEveryPlay()
	{
		Everyplay.Show();
	}

	public void ShowSharingMode()
	{
		Everyplay.ShowSharingModal();
	}

	public void PlayLastRecording()
	{
		Everyplay.PlayLastRecording();
	}

	/// <summary>
	/// 페이스캠 켜기/끄기, 켜져 있으면 true
	/// </summary>
	public bool FaceCamMode()
	{
		// Toggles the face cam session, then reads the state again so the result shows whether the
		// start or stop took effect.
		if( Everyplay.FaceCamIsSessionRunning() )	Everyplay.FaceCamStopSession();
		else 										Everyplay.FaceCamStartSession();

		return Everyplay.FaceCamIsSessionRunning();
	}
}
