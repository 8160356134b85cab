/*
 * Declares shared Facebook Unity types: callback delegates, the platform, HTTP-method and dialog
 * enums, and the result interfaces passed to callbacks. Every result interface extends IResult,
 * which carries the error text, the parsed dictionary, the raw string and the cancel flag. Each
 * derived interface adds the fields for one kind of call.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

namespace Facebook.Unity
{
    /// <summary>
    /// The constraint guarantees that every callback gets an IResult, so Error and Cancelled can be
    /// checked before the specific fields are read.
    /// </summary>
    public delegate void FacebookDelegate<T>(T result) where T : IResult;

    internal enum FacebookUnityPlatform
    {
        Unknown = 0,
        Android = 1,
        IOS = 2,
        WebGL = 3,
        WebPlayer = 4
    }

    public delegate void HideUnityDelegate(bool isUnityShown);

    public enum HttpMethod
    {
        GET = 0,
        POST = 1,
        DELETE = 2
    }

    public interface IAccessTokenRefreshResult : IResult
    {
        AccessToken AccessToken { get; }
    }

    public interface IAppLinkResult : IResult
    {
        string Url { get; }
        string TargetUrl { get; }
        string Ref { get; }
        IDictionary<string, object> Extras { get; }
    }

    public interface IAppRequestResult : IResult
    {
        string RequestID { get; }
        IEnumerable<string> To { get; }
    }

    public interface IGraphResult : IResult
    {
        IList<object> ResultList { get; }
        Texture2D Texture { get; }
    }

    public interface IGroupCreateResult : IResult
    {
        string GroupId { get; }
    }

    /// <summary>
    /// This interface is internal-only, so CallbackId is not exposed through any of the public
    /// result interfaces.
    /// </summary>
    internal interface IInternalResult : IResult
    {
        string CallbackId { get; }
    }

    public interface ILoginResult : IResult
    {
        AccessToken AccessToken { get; }
    }

    public interface IPayResult : IResult
    {
        long ErrorCode { get; }
    }

    public interface IResult
    {
        string Error { get; }
        IDictionary<string, object> ResultDictionary { get; }
        string RawResult { get; }
        bool Cancelled { get; }
    }

    public interface IShareResult : IResult
    {
        string PostId { get; }
    }

    public delegate void InitDelegate();

    public enum OGActionType
    {
        SEND,
        ASKFOR,
        TURN
    }

    public enum ShareDialogMode
    {
        /// <summary>
        /// This member is explicitly zero, so a default-initialized ShareDialogMode is AUTOMATIC.
        /// </summary>
        AUTOMATIC = 0,
        NATIVE,
        WEB,
        FEED,
    }
}
