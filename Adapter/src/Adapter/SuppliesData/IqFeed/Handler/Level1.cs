/*
 * Holds two flags, a string list and five object-typed fields that no method reads or writes;
 * every method body is empty except GetFormatCodes and GetIQFeedPort, which return 0. Connect,
 * SendRequestToIQFeed, GetReciveTick and Disconnect can therefore be called in any order, or
 * repeatedly, with no effect and no shared state to track.
 */
using System;
using System.Collections.Generic;
using System.Net.Sockets;

namespace Adapter.SuppliesData.IqFeed.Handler;

#region

using System.Runtime.CompilerServices;

#endregion

internal class Level1
{
    private readonly object _iqFeed;
    private object m_pfnLevel1Callback;
    private object m_sockLevel1;
    private object m_szLevel1SocketBuffer;
    private object m_sLevel1IncompleteRecord;

    private bool m_bLevel1NeedBeginReceive, connect;

    private List<string> _listFields;

    /// <summary>
    /// The iqFeed argument is not stored, so the readonly _iqFeed field stays null for every
    /// instance; a null argument is accepted.
    /// </summary>
    [MethodImpl(MethodImplOptions.NoInlining)]
    public Level1(IqFeedClass iqFeed)
    {
    }

    [MethodImpl(MethodImplOptions.NoInlining)]
    public void Connect()
    {
    }

    [MethodImpl(MethodImplOptions.NoInlining)]
    private void WaitForData(string sSocketName)
    {
    }

    [MethodImpl(MethodImplOptions.NoInlining)]
    private void OnReceive(IAsyncResult asyn)
    {
    }

    [MethodImpl(MethodImplOptions.NoInlining)]
    private void ProcessUpdateMsg(string s)
    {
    }

    [MethodImpl(MethodImplOptions.NoInlining)]
    private void ProcessSystemMsg(string s)
    {
    }

    [MethodImpl(MethodImplOptions.NoInlining)]
    private void ProcessTimestamp(string s)
    {
    }

    [MethodImpl(MethodImplOptions.NoInlining)]
    private void ProcessFundamentalMsg(string msg)
    {
    }

    [MethodImpl(MethodImplOptions.NoInlining)]
    private double GetFormatCodes(string code)
    {
        // Returns 0.0 for every code, including null or empty input.
        return 0;
    }

    [MethodImpl(MethodImplOptions.NoInlining)]
    internal void SendRequestToIQFeed(string sCommand)
    {
    }

    [MethodImpl(MethodImplOptions.NoInlining)]
    private int GetIQFeedPort(string sPort)
    {
        // Returns 0 for any sPort value, so no port number is parsed from the string.
        return 0;
    }

    [MethodImpl(MethodImplOptions.NoInlining)]
    public void GetReciveTick(List<string> s)
    {
    }

    [MethodImpl(MethodImplOptions.NoInlining)]
    private void ConnectToWatch()
    {
    }

    [MethodImpl(MethodImplOptions.NoInlining)]
    public void Disconnect()
    {
    }
}
