/*
 * Shared types for the SignalR client: connection and message enums, connection callbacks,
 * authentication and hub contracts, JSON encoding, message interfaces and a transport state
 * callback. IAuthenticationProvider exposes success and failure events alongside
 * StartAuthentication, and can alter each HTTPRequest for its RequestTypes. IServerMessage reports
 * its Type and fills itself through Parse. IHub accepts outgoing ClientMessage calls and receives
 * incoming method calls and server messages.
 */
using System.Collections.Generic;
using BestHTTP.SignalR.Messages;

namespace BestHTTP.SignalR
{
    /// <summary>
    /// Values run from Initial at 0 to Closed at 6 in declaration order.
    /// </summary>
    public enum ConnectionStates
    {
        Initial,
        Authenticating,
        Negotiating,
        Connecting,
        Connected,
        Reconnecting,
        Closed
    }

    public enum MessageTypes
    {
        KeepAlive,
        Data,
        Multiple,
        Result,
        Failure,
        MethodCall,
        Progress
    }

    public delegate void OnClosedDelegate(Connection connection);
    public delegate void OnConnectedDelegate(Connection connection);
    /// <summary>
    /// Shares its name with the server-sent events OnErrorDelegate. Separate namespaces keep the
    /// two apart, and code that imports both must qualify the name.
    /// </summary>
    public delegate void OnErrorDelegate(Connection connection, string error);
    public delegate void OnNonHubMessageDelegate(Connection connection, object data);
    public delegate void OnPrepareRequestDelegate(Connection connection, HTTPRequest req, RequestTypes type);
    public delegate void OnStateChanged(Connection connection, ConnectionStates oldState, ConnectionStates newState);

    /// <summary>
    /// Byte-backed: Protocol_2_0 is 0 and Protocol_2_2 is 2.
    /// </summary>
    public enum ProtocolVersions : byte
    {
        Protocol_2_0,
        Protocol_2_1,
        Protocol_2_2
    }

    public enum RequestTypes
    {
        Negotiate,
        Connect,
        Start,
        Poll,
        Send,
        Reconnect,
        Abort,
        Ping
    }

    /// <summary>
    /// A different TransportTypes also exists under SocketIO.Transports, so the namespace decides
    /// which one a name refers to.
    /// </summary>
    public enum TransportTypes
    {
        WebSocket,
        ServerSentEvents,
        LongPoll
    }
}

namespace BestHTTP.SignalR.Authentication
{
    public interface IAuthenticationProvider
    {
        event OnAuthenticationSuccededDelegate OnAuthenticationSucceded;
        event OnAuthenticationFailedDelegate OnAuthenticationFailed;
        bool IsPreAuthRequired { get; }
        void StartAuthentication();
        void PrepareRequest(HTTPRequest request, RequestTypes type);
    }

    public delegate void OnAuthenticationFailedDelegate(IAuthenticationProvider provider, string reason);
    public delegate void OnAuthenticationSuccededDelegate(IAuthenticationProvider provider);
}

namespace BestHTTP.SignalR.Hubs
{
    public interface IHub
    {
        Connection Connection { get; set; }
        bool Call(ClientMessage msg);
        /// <summary>
        /// Takes the same ulong type as IHubMessage.InvocationId, so ids from hub messages can be
        /// checked directly.
        /// </summary>
        bool HasSentMessageId(ulong id);
        void Close();
        void OnMethod(MethodCallMessage msg);
        void OnMessage(IServerMessage msg);
    }

    public delegate void OnMethodCallCallbackDelegate(Hub hub, MethodCallMessage methodCall);
    public delegate void OnMethodCallDelegate(Hub hub, string method, params object[] args);
    public delegate void OnMethodFailedDelegate(Hub hub, ClientMessage originalMessage, FailureMessage error);
    public delegate void OnMethodProgressDelegate(Hub hub, ClientMessage originialMessage, ProgressMessage progress);
    public delegate void OnMethodResultDelegate(Hub hub, ClientMessage originalMessage, ResultMessage result);
}

namespace BestHTTP.SignalR.JsonEncoders
{
    public interface IJsonEncoder
    {
        string Encode(object obj);
        IDictionary<string, object> DecodeMessage(string json);
    }
}

namespace BestHTTP.SignalR.Messages
{
    public interface IHubMessage
    {
        ulong InvocationId { get; }
    }

    public interface IServerMessage
    {
        MessageTypes Type { get; }
        void Parse(object data);
    }
}

namespace BestHTTP.SignalR.Transports
{
    public delegate void OnTransportStateChangedDelegate(TransportBase transport, TransportStates oldState, TransportStates newState);
}
