// Stand-in for the connection and listener classes of the CGate .NET API (ru.micexrts.cgate).
// The real ones talk to the CGate router, a host program that is not rebuilt here; the router's
// stand-in (Router) takes the orders of the connection's publishers. A connection with a router's
// address (its settings) opens at once, one without stays in error;
// processing it hands the rows that the router sent for its streams to their open listeners, or
// waits when there are none. A listener opens with its stream's scheme and goes online; a reply
// listener (p2mqreply://) gets the router's replies to the connection's messages.
using System;
using System.Collections.Generic;
using System.Linq;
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

        private readonly List<Listener> _listeners = new List<Listener>();
        private readonly Queue<Tuple<string, message.Message>> _messages = new Queue<Tuple<string, message.Message>>();

        public void Open(string settings)
        {
            if (string.IsNullOrWhiteSpace(Settings))
            {
                State = State.Error;
                return;
            }
            State = State.Active;
            Router.Open(this);
        }

        public void Close()
        {
            State = State.Closed;
            Router.Close(this);
        }

        internal void Add(Listener listener)
        {
            lock (_messages)
                _listeners.Add(listener);
        }

        /// <summary>Сообщение роутера для потока подключения</summary>
        internal void Enqueue(string stream, message.Message msg)
        {
            lock (_messages)
            {
                _messages.Enqueue(Tuple.Create(stream, msg));
                Monitor.PulseAll(_messages);
            }
        }

        /// <summary>Ждет сообщений роутера не дольше timeout мс и отдает их открытым слушателям их потоков</summary>
        public void Process(int timeout)
        {
            List<Tuple<string, message.Message>> messages;
            List<Listener> listeners;
            lock (_messages)
            {
                if (_messages.Count == 0)
                    Monitor.Wait(_messages, timeout);
                messages = _messages.ToList();
                _messages.Clear();
                listeners = _listeners.ToList();
            }
            foreach (var msg in messages)
                foreach (var listener in listeners.Where(l => l.State == State.Active && l.Stream == msg.Item1))
                    listener.Handle(msg.Item2);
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
            connection.Add(this);
        }

        public string Settings { get; }

        /// <summary>Поток из настроек слушателя (p2repl://ПОТОК;...), у слушателя ответов - ответы роутера</summary>
        internal string Stream => Settings.StartsWith(Router.Replies) ? Router.Replies : Settings.Split(new[] { "://" }, StringSplitOptions.None).Last().Split(';')[0];

        public State State { get; private set; } = State.Closed;

        /// <summary>Схема потока, которую присылает роутер</summary>
        public SchemeDesc Scheme { get; private set; }

        public void Open(string settings)
        {
            State = State.Active;
            Scheme = Router.GetScheme(Stream);
            _handler(_connection, this, new message.Message(MessageType.Open));
            Router.Opened(_connection, Stream);
        }

        internal void Handle(message.Message msg)
        {
            _handler(_connection, this, msg);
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
