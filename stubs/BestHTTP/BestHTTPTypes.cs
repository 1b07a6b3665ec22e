// Stand-in for the BestHTTP networking plug-in: empty public declarations of the types that
// src/BestHTTP names in its delegates and interfaces. Nothing in the game calls into them.
namespace BestHTTP
{
	public class ConnectionBase { }
	public class HTTPRequest { }
	public class HTTPResponse { }
}

namespace BestHTTP.ServerSentEvents
{
	public class EventSource { }
	public class Message { }
}

namespace BestHTTP.SocketIO
{
	public class Packet { }
	public class Socket { }
}

namespace BestHTTP.SignalR
{
	public class Connection { }
}

namespace BestHTTP.SignalR.Hubs
{
	public class Hub { }
}

namespace BestHTTP.SignalR.Messages
{
	public class ClientMessage { }
	public class FailureMessage { }
	public class MethodCallMessage { }
	public class ProgressMessage { }
	public class ResultMessage { }
}

namespace BestHTTP.SignalR.Transports
{
	public class TransportBase { }
	public enum TransportStates { }
}

namespace BestHTTP.WebSocket
{
	public class WebSocket { }
}
