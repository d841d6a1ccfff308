/*
 * Reads the device's region code from .NET region settings, and opens the Android share chooser
 * with the store link through Unity's Java bridge. The two methods share no state and can be
 * called in any order.
 */
using UnityEngine;
using System.Globalization;

public class AndroidManager : SingleTon<AndroidManager>
{
    /// <summary>
    /// The device's two-letter region, such as "KR".
    /// </summary>
    internal string GetCountryCode()
    {
        return RegionInfo.CurrentRegion.TwoLetterISORegionName;
    }

    /// <summary>
    /// Sends the store link as a text intent through the share chooser.
    /// </summary>
    internal void CallAndroidShare()
    {
        AndroidJavaClass intentClass = new AndroidJavaClass("android.content.Intent");
        AndroidJavaObject intentObject = new AndroidJavaObject("android.content.Intent");
        // setAction, setType and putExtra each return the Intent, which is why they are called as
        // Call<AndroidJavaObject>; the returned values are not used.
        intentObject.Call<AndroidJavaObject>("setAction", intentClass.GetStatic<string>("ACTION_SEND"));
        intentObject.Call<AndroidJavaObject>("setType", "text/plain");
        intentObject.Call<AndroidJavaObject>("putExtra", intentClass.GetStatic<string>("EXTRA_TEXT"), "https://play.google.com/store/apps/details?id=com.cytalia.breaker");

        AndroidJavaClass unity = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
        AndroidJavaObject currentActivity = unity.GetStatic<AndroidJavaObject>("currentActivity");
        AndroidJavaObject chooser = intentClass.CallStatic<AndroidJavaObject>("createChooser", intentObject, "Share");
        currentActivity.Call("startActivity", chooser);
    }
}
