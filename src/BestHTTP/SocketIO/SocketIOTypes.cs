/*
 * Socket.IO error kinds, event callback signatures, a JSON encoder contract over lists of objects,
 * and transport state and type enums.
 */
using System.Collections.Generic;

namespace BestHTTP.SocketIO
{
    public enum SocketIOErrors
    {
        UnknownTransport,
        UnknownSid,
        BadHandshakeMethod,
        BadRequest,
        Internal,
        User,
        Custom
    }
}

namespace BestHTTP.SocketIO.Events
{
    /// <summary>
    /// The ack and regular callbacks have identical signatures. Being distinct delegate types, one
    /// cannot be assigned to the other without conversion.
    /// </summary>
    public delegate void SocketIOAckCallback(Socket socket, Packet packet, params object[] args);
    public delegate void SocketIOCallback(Socket socket, Packet packet, params object[] args);
}

namespace BestHTTP.SocketIO.JsonEncoders
{
    public interface IJsonEncoder
    {
        List<object> Decode(string json);
        string Encode(List<object> obj);
    }
}

namespace BestHTTP.SocketIO.Transports
{
    public enum TransportStates
    {
        Connecting,
        Opening,
        Open,
        Closed,
        Paused
    }

    public enum TransportTypes
    {
        Polling,
        WebSocket
    }
}
