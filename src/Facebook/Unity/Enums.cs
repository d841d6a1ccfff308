/*
 * Option sets for Open Graph action kinds, for how the share dialog is presented, and for the
 * platform the SDK runs on.
 */
namespace Facebook.Unity
{
    using UnityEngine;

    public enum OGActionType
    {
        SEND,
        ASKFOR,
        TURN
    }

    public enum ShareDialogMode
    {
        AUTOMATIC,
        NATIVE,
        WEB,
        FEED
    }

    public enum FacebookUnityPlatform
    {
        Unknown,
        Android,
        IOS,
        WebGL,
        WebPlayer
    }
}
