using System.Runtime.CompilerServices;

namespace Adapter.Quik.Providers.XlDde
{
	internal sealed class XlDdeServer : NDde.Server.DdeServer
	{
		/// <summary>
		/// The service name is the DDE service the terminal connects to.
		/// </summary>
		public XlDdeServer(string service)
			: base(service)
		{
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		public void AddChannel(string topic, XlDdeChannel channel)
		{
			
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		protected override bool OnBeforeConnect(string topic)
		{
			// Returning true accepts a conversation on any topic, whether or not a channel was
			// added for it.
			return true;
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		protected override void OnAfterConnect(NDde.Server.DdeConversation c)
		{
			
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		protected override void OnDisconnect(NDde.Server.DdeConversation c)
		{
			
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		protected override PokeResult OnPoke(NDde.Server.DdeConversation c, string item, byte[] data, int format)
		{
			return default(PokeResult);
		}

	}
}
