namespace GameSparks.Platforms {
    /// <summary>
    /// Controlled Web Socket Interface.
    /// </summary>
    public interface IControlledWebSocket : IGameSparksWebSocket {
        /// <summary>
        /// Triggers the web socket on close.
        /// </summary>
        void TriggerOnClose();

        /// <summary>
        /// Triggers the web socket on open.
        /// </summary>
        void TriggerOnOpen();    

        /// <summary>
        /// Triggers the web socket on error.
        /// </summary>
        /// <param name="message">Message.</param>
        void TriggerOnError(string message);

        /// <summary>
        /// Triggers the web socket on message.
        /// </summary>
        /// <param name="message">Message.</param>
        void TriggerOnMessage(string message);

        /// <summary>
        /// Update this instance.
        /// </summary>
        bool Update();

        /// <summary>
        /// Gets the socket identifier.
        /// </summary>
        /// <value>The socket identifier.</value>
        int SocketId { get; }
    }
}
