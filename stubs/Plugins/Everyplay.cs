// Stand-in for the Everyplay video-recording plug-in: a plain recorder that keeps its state and records every call.
using System;
using System.Collections.Generic;

public static class Everyplay
{
	public static event Action RecordingStarted, RecordingStopped;
	// Every call made, in order ("StartRecording", "StopRecording", "Show", "ShowSharingModal", "PlayLastRecording", "FaceCamStartSession"...).
	public static readonly List<string> Calls = new List<string>();
	static bool s_bRecording, s_bFaceCam;

	public static bool IsSupported() { return true; }
	public static bool IsRecording() { return s_bRecording; }
	public static bool FaceCamIsVideoRecordingSupported() { return true; }
	public static bool FaceCamIsSessionRunning() { return s_bFaceCam; }

	public static void StartRecording()
	{
		Calls.Add("StartRecording");
		if (s_bRecording) return;
		s_bRecording = true;
		RecordingStarted?.Invoke();
	}

	public static void StopRecording()
	{
		Calls.Add("StopRecording");
		if (!s_bRecording) return;
		s_bRecording = false;
		RecordingStopped?.Invoke();
	}

	public static void Show() { Calls.Add("Show"); }
	public static void ShowSharingModal() { Calls.Add("ShowSharingModal"); }
	public static void PlayLastRecording() { Calls.Add("PlayLastRecording"); }
	public static void FaceCamStartSession() { Calls.Add("FaceCamStartSession"); s_bFaceCam = true; }
	public static void FaceCamStopSession() { Calls.Add("FaceCamStopSession"); s_bFaceCam = false; }

	// Host/test-facing, right after Engine.Reset (which runs no OnDisable): a fresh recorder with no subscribers.
	public static void Reset() { Calls.Clear(); s_bRecording = s_bFaceCam = false; RecordingStarted = RecordingStopped = null; }
}
