/*
 * Mobile-only completion callbacks added to the general handler; each one receives its outcome as
 * a single string message.
 */
namespace Facebook.Unity.Mobile
{
    using UnityEngine;

    internal interface IMobileFacebookCallbackHandler : IFacebookCallbackHandler
    {
        void OnRefreshCurrentAccessTokenComplete(string message);

        void OnAppInviteComplete(string message);

        void OnFetchDeferredAppLinkComplete (string message);
    }
}
