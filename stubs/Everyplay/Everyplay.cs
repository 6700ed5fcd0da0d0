/*
 * Stand-in for Everyplay (gameplay video recording and sharing). Nothing records here: recording is
 * not supported, so the game never starts one; the state calls keep their state and log, and the
 * events (ready, upload progress, closed) are never raised.
 */
using System;
using UnityEngine;

public static class Everyplay
{
#pragma warning disable CS0067 // never raised: nothing is recorded or uploaded
    public static event Action<bool> ReadyForRecording;
    public static event Action<int> UploadDidStart;
    public static event Action<int, float> UploadDidProgress;
    public static event Action<int> UploadDidComplete;
    public static event Action WasClosed;
#pragma warning restore CS0067

    private static bool recording;
    private static bool paused;

    public static bool IsRecordingSupported()
    {
        return false;
    }

    public static bool IsRecording()
    {
        return recording;
    }

    public static bool IsPaused()
    {
        return paused;
    }

    public static void StartRecording()
    {
        Log("start recording");
        recording = true;
        paused = false;
    }

    public static void StopRecording()
    {
        Log("stop recording");
        recording = false;
        paused = false;
    }

    public static void PauseRecording()
    {
        Log("pause recording");
        paused = recording;
    }

    public static void ResumeRecording()
    {
        Log("resume recording");
        paused = false;
    }

    public static void SetThumbnailTargetTexture(Texture2D texture)
    {
        Log("thumbnail texture set");
    }

    public static void TakeThumbnail()
    {
        Log("take thumbnail");
    }

    public static void PlayLastRecording()
    {
        Log("play last recording");
    }

    private static void Log(string what)
    {
        Debug.Log("[Everyplay stand-in] " + what);
    }
}
