// Stand-in for the publisher of the CGate .NET API (ru.micexrts.cgate): messages to the exchange
// (order, cancel) go to the router's stand-in (Router), which answers with the rows of the
// connection's streams and a reply to each message. A publisher opens on an open connection.
using System;
using System.Collections.Generic;

namespace ru.micexrts.cgate
{
    public enum MessageKeyType
    {
        KeyName,
        KeyId
    }

    public enum PublishFlag
    {
        NeedReply
    }

    public class Publisher : IDisposable
    {
        private readonly Connection _connection;

        public Publisher(Connection connection, string settings)
        {
            _connection = connection;
            Settings = settings;
        }

        public string Settings { get; }

        public State State { get; private set; } = State.Closed;

        public void Open(string settings)
        {
            State = _connection.State == State.Active ? State.Active : State.Error;
        }

        public void Close()
        {
            State = State.Closed;
        }

        public message.DataMessage NewMessage(MessageKeyType keyType, object key)
        {
            return new message.DataMessage(Convert.ToString(key));
        }

        public void Post(message.Message msg, PublishFlag flags)
        {
            if (State != State.Active)
                throw new InvalidOperationException("Publisher is not open");
            if (msg is message.DataMessage data)
                Router.Post(_connection, data);
        }

        public void Dispose()
        {
            Close();
        }
    }
}

namespace ru.micexrts.cgate.message
{
    /// <summary>Сообщение для публикации: поля по имени</summary>
    public class DataMessage : Message
    {
        private readonly Dictionary<string, object> _fields = new Dictionary<string, object>();

        public DataMessage(string msgName) : base(MessageType.Data)
        {
            MsgName = msgName;
        }

        public string MsgName { get; }

        public uint UserId { get; set; }

        public object this[string name]
        {
            get { return _fields.TryGetValue(name, out var value) ? value : null; }
            set { _fields[name] = value; }
        }
    }
}
