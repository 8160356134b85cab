/*
 * Mobile-only additions to the callback handler, each receiving the native reply as a raw string
 * message.
 */
namespace Facebook.Unity.Mobile
{
    using UnityEngine;

    internal interface IMobileFacebookCallbackHandler : IFacebookCallbackHandler
    {
        void OnAppInviteComplete(string message);

        void OnFetchDeferredAppLinkComplete(string message);

        void OnRefreshCurrentAccessTokenComplete(string message);
    }
}
