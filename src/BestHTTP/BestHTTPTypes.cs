/*
 * Shared enums, delegates and small interfaces used across several namespaces of the HTTP library.
 * They cover request methods, protocol kinds, authentication, forms, logging, statistics and
 * WebSocket callbacks. Each namespace block only declares types and holds no state.
 */
using System;
using System.Collections.Generic;

namespace BestHTTP
{
    internal delegate void HTTPConnectionRecycledDelegate(ConnectionBase conn);

    /// <summary>
    /// Byte-backed, with Get at 0 through Patch at 5.
    /// </summary>
    public enum HTTPMethods : byte
    {
        Get,
        Head,
        Post,
        Put,
        Delete,
        Patch
    }

    public interface IProtocol
    {
        bool IsClosed { get; }
        void HandleEvents();
    }

    public delegate void OnBeforeHeaderSendDelegate(HTTPRequest req);
    public delegate bool OnBeforeRedirectionDelegate(HTTPRequest originalRequest, HTTPResponse response, Uri redirectUri);
    /// <summary>
    /// Uses int counts, unlike the long counts of upload progress below.
    /// </summary>
    public delegate void OnDownloadProgressDelegate(HTTPRequest originalRequest, int downloaded, int downloadLength);
    public delegate void OnHeaderEnumerationDelegate(string header, List<string> values);
    public delegate void OnRequestFinishedDelegate(HTTPRequest originalRequest, HTTPResponse response);
    public delegate void OnUploadProgressDelegate(HTTPRequest originalRequest, long uploaded, long uploadLength);

    public enum SupportedProtocols
    {
        Unknown,
        HTTP,
        WebSocket,
        ServerSentEvents
    }
}

namespace BestHTTP.Authentication
{
    public enum AuthenticationTypes
    {
        Unknown,
        Basic,
        Digest
    }
}

namespace BestHTTP.Extensions
{
    public interface IHeartbeat
    {
        void OnHeartbeatUpdate(TimeSpan dif);
    }
}

namespace BestHTTP.Forms
{
    public enum HTTPFormUsage
    {
        Automatic,
        UrlEncoded,
        Multipart,
        Unity
    }
}

namespace BestHTTP.Logger
{
    /// <summary>
    /// Values rise from All at 0 to None at 5 in declaration order.
    /// </summary>
    public enum Loglevels : byte
    {
        All,
        Information,
        Warning,
        Error,
        Exception,
        None
    }
}

namespace BestHTTP.Statistics
{
    /// <summary>
    /// Members combine bitwise; for example, Connections | Cookies is 5. All is 255, every bit of
    /// the byte, so it includes all three flags.
    /// </summary>
    [Flags]
    public enum StatisticsQueryFlags : byte
    {
        Connections = 1,
        Cache = 2,
        Cookies = 4,
        All = 255
    }
}

namespace BestHTTP.WebSocket
{
    public delegate void OnWebSocketBinaryDelegate(WebSocket webSocket, byte[] data);
    public delegate void OnWebSocketClosedDelegate(WebSocket webSocket, ushort code, string message);
    public delegate void OnWebSocketErrorDelegate(WebSocket webSocket, Exception ex);
}
