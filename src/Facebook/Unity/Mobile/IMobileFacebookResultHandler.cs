/*
 * Mobile-only result hooks that mirror the callback handler's extra methods but receive a
 * ResultContainer instead of a raw string.
 */
namespace Facebook.Unity.Mobile
{
    using UnityEngine;

    internal interface IMobileFacebookResultHandler : IFacebookResultHandler
    {
        void OnAppInviteComplete(ResultContainer resultContainer);

        void OnFetchDeferredAppLinkComplete(ResultContainer resultContainer);

        void OnRefreshCurrentAccessTokenComplete(ResultContainer resultContainer);
    }
}
