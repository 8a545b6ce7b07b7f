/*
 * Runs a DDE server that routes each conversation by its topic to a registered channel. AddChannel
 * fills the topic map; connect and disconnect events switch that channel's IsConnected flag, and
 * poked data is handed to it raw.
 */
using System.Collections.Generic;
using System.Runtime.CompilerServices;

namespace Adapter.Quik.Providers.XlDde
{
	internal sealed class XlDdeServer : NDde.Server.DdeServer
	{
		/// <summary>
		/// Каналы по темам DDE
		/// </summary>
		private readonly Dictionary<string, XlDdeChannel> _channels = new Dictionary<string, XlDdeChannel>();

		public XlDdeServer(string service)
			: base(service)
		{
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		public void AddChannel(string topic, XlDdeChannel channel)
		{
			// The indexer replaces any channel already registered for the same topic instead of
			// throwing.
			_channels[topic] = channel;
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		protected override bool OnBeforeConnect(string topic)
		{
			// Every topic is accepted, even one with no channel; pokes on such a conversation then
			// return NotProcessed.
			return true;
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		protected override void OnAfterConnect(NDde.Server.DdeConversation c)
		{
			if (_channels.TryGetValue(c.Topic, out var channel))
				channel.IsConnected = true;
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		protected override void OnDisconnect(NDde.Server.DdeConversation c)
		{
			if (!_channels.TryGetValue(c.Topic, out var channel)) return;
			channel.IsConnected = false;
			channel.Disconnected(false);
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		protected override PokeResult OnPoke(NDde.Server.DdeConversation c, string item, byte[] data, int format)
		{
			// The item name and clipboard format are ignored; only the bytes and topic reach the
			// channel.
			if (!_channels.TryGetValue(c.Topic, out var channel))
				return PokeResult.NotProcessed;
			channel.PutDdeData(data, c.Topic);
			return PokeResult.Processed;
		}

	}
}
