// Stand-in for the Everyplay recording service, which is not rebuilt: each call is logged.
using UnityEngine;

public static class Everyplay
{
	public static void StartRecording () { Debug.Log("Everyplay: StartRecording"); }
	public static void StopRecording () { Debug.Log("Everyplay: StopRecording"); }
	public static void TakeThumbnail () { Debug.Log("Everyplay: TakeThumbnail"); }
	public static void SetMetadata (string key, object value) { Debug.Log("Everyplay: SetMetadata " + key + " " + value); }
}
