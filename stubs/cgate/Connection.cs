// Stand-in for the connection and listener classes of the CGate .NET API (ru.micexrts.cgate).
// The real ones talk to the CGate router, a host program that is not rebuilt here: a connection
// opens at once, and processing it only waits, because no router sends stream data; a listener
// opens, tells its handler so, and has no scheme from the router.
using System;
using System.Threading;
using ru.micexrts.cgate.message;

namespace ru.micexrts.cgate
{
    public enum State
    {
        Closed,
        Error,
        Opening,
        Active
    }

    public delegate int MessageHandler(Connection conn, Listener listener, message.Message msg);

    public class Connection : IDisposable
    {
        public Connection(string settings)
        {
            Settings = settings;
        }

        public string Settings { get; }

        public State State { get; private set; } = State.Closed;

        public void Open(string settings)
        {
            State = State.Active;
        }

        public void Close()
        {
            State = State.Closed;
        }

        /// <summary>Ждет сообщений роутера не дольше timeout мс</summary>
        public void Process(int timeout)
        {
            Thread.Sleep(timeout);
        }

        public void Dispose()
        {
            Close();
        }
    }

    public class Listener : IDisposable
    {
        private readonly Connection _connection;
        private readonly MessageHandler _handler;

        public Listener(Connection connection, string settings, MessageHandler handler)
        {
            _connection = connection;
            Settings = settings;
            _handler = handler;
        }

        public string Settings { get; }

        public State State { get; private set; } = State.Closed;

        /// <summary>Схема потока, которую присылает роутер</summary>
        public SchemeDesc Scheme { get; private set; }

        public void Open(string settings)
        {
            State = State.Active;
            _handler(_connection, this, new message.Message(MessageType.Open));
        }

        public void Close()
        {
            if (State == State.Closed) return;
            State = State.Closed;
            _handler(_connection, this, new message.Message(MessageType.Close));
        }

        public void Dispose()
        {
            Close();
        }
    }
}
