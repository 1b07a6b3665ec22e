/*
 * Callback signatures and connection states for server-sent event sources.
 */
namespace BestHTTP.ServerSentEvents
{
    public delegate void OnErrorDelegate(EventSource eventSource, string error);
    public delegate void OnEventDelegate(EventSource eventSource, Message message);
    public delegate void OnGeneralEventDelegate(EventSource eventSource);
    public delegate void OnMessageDelegate(EventSource eventSource, Message message);
    public delegate bool OnRetryDelegate(EventSource eventSource);
    /// <summary>
    /// Receives both the old and the new state, so a handler can react to specific transitions.
    /// </summary>
    public delegate void OnStateChangedDelegate(EventSource eventSource, States oldState, States newState);

    public enum States
    {
        Initial,
        Connecting,
        Open,
        Retrying,
        Closing,
        Closed
    }
}
