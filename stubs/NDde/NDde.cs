// Stand-in for the NDde library (DDE, Windows Dynamic Data Exchange). There is no DDE here: a
// server registers its service name in this process, and a client of the same process (QUIK's
// side, which pokes its tables into the server) reaches it by that name. Only the members the
// program calls.
using System;
using System.Collections.Generic;

namespace NDde
{
    public class DdeException : Exception
    {
        public DdeException(string message) : base(message)
        {
        }
    }
}

namespace NDde.Server
{
    /// <summary>
    /// Conversation of a client with the server on one topic
    /// </summary>
    public sealed class DdeConversation
    {
        internal DdeConversation(string service, string topic)
        {
            Service = service;
            Topic = topic;
        }

        public string Service { get; }

        public string Topic { get; }
    }

    public abstract class DdeServer : IDisposable
    {
        /// <summary>
        /// The register is a static dictionary, so only clients in this process find a server. NDde
        /// registers the service with Windows DDE, where other processes can reach it.
        /// </summary>
        internal static readonly Dictionary<string, DdeServer> Registered = new Dictionary<string, DdeServer>();

        protected DdeServer(string service)
        {
            Service = service;
        }

        public string Service { get; }

        public bool IsRegistered
        {
            get { lock (Registered) return Registered.TryGetValue(Service, out var s) && s == this; }
        }

        public virtual void Register()
        {
            lock (Registered)
            {
                if (Registered.ContainsKey(Service))
                    throw new DdeException("The service " + Service + " is already registered.");
                Registered.Add(Service, this);
            }
        }

        public virtual void Unregister()
        {
            lock (Registered)
            {
                if (IsRegistered)
                    Registered.Remove(Service);
            }
        }

        public void Dispose()
        {
            Unregister();
        }

        protected virtual bool OnBeforeConnect(string topic)
        {
            return true;
        }

        protected virtual void OnAfterConnect(DdeConversation conversation)
        {
        }

        protected virtual void OnDisconnect(DdeConversation conversation)
        {
        }

        protected virtual PokeResult OnPoke(DdeConversation conversation, string item, byte[] data, int format)
        {
            return PokeResult.NotProcessed;
        }

        internal DdeConversation Connect(string topic)
        {
            if (!OnBeforeConnect(topic)) return null;
            var conversation = new DdeConversation(Service, topic);
            OnAfterConnect(conversation);
            return conversation;
        }

        internal void Disconnect(DdeConversation conversation)
        {
            OnDisconnect(conversation);
        }

        internal PokeResult Poke(DdeConversation conversation, string item, byte[] data, int format)
        {
            return OnPoke(conversation, item, data, format);
        }

        public enum PokeResult
        {
            Processed,
            NotProcessed,
            PokeBusy
        }
    }
}

namespace NDde.Client
{
    using NDde.Server;

    /// <summary>
    /// Client of a service and topic: connects to the server registered under that service and pokes data
    /// </summary>
    public class DdeClient : IDisposable
    {
        private DdeServer _server;
        private DdeConversation _conversation;

        public DdeClient(string service, string topic)
        {
            Service = service;
            Topic = topic;
        }

        public string Service { get; }

        public string Topic { get; }

        public bool IsConnected => _conversation != null;

        public void Connect()
        {
            DdeServer server;
            lock (DdeServer.Registered)
                DdeServer.Registered.TryGetValue(Service, out server);
            _conversation = server?.Connect(Topic);
            if (_conversation == null)
                throw new DdeException("The client failed to connect to " + Service + "|" + Topic + ".");
            _server = server;
        }

        public void Poke(string item, byte[] data, int format)
        {
            if (_conversation == null)
                throw new DdeException("The client is not connected.");
            if (_server.Poke(_conversation, item, data, format) != DdeServer.PokeResult.Processed)
                throw new DdeException("The server did not process the poke of " + item + ".");
        }

        public void Disconnect()
        {
            if (_conversation == null) return;
            _server.Disconnect(_conversation);
            _conversation = null;
            _server = null;
        }

        public void Dispose()
        {
            Disconnect();
        }
    }
}
