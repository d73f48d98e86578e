using UnityEngine;

/// <summary>
/// Asks the Android vibrator service to vibrate, while vibration is on in the options.
/// </summary>
public static class Vibration
{
    public static bool vibrationState = true;

    public static void Vibrate(long milliseconds)
    {
        if (vibrationState)
        {
            AndroidJavaClass unityPlayer = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
            AndroidJavaObject currentActivity = unityPlayer.GetStatic<AndroidJavaObject>("currentActivity");
            AndroidJavaObject vibrator = currentActivity.Call<AndroidJavaObject>("getSystemService", "vibrator");
            vibrator.Call("vibrate", milliseconds);
        }
    }
}
