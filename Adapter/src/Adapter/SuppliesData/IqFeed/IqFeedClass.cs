/*
 * Connects the application to an IQFeed data supplier, subscribes symbols to its live feed and
 * requests history bars for them. SetParam must be called first, because every other method reads
 * or writes the stored SuppliesModel. Connect checks the product ID, moves the supplier's state to
 * active and creates the Level1 handler. Later subscriptions run through that handler's
 * FeedSocket, so they depend on Connect having run. SubScribeTickAndQuote filters newly added
 * ticker pairs, stores the matching instrument in _symbolForIqFeed and subscribes it as trades or
 * quotes; GetHistory reuses that instrument when its own lookup fails. Disconnect cancels and
 * closes the sockets and empties the subscribed-symbol list.
 */
namespace Adapter.SuppliesData.IqFeed
{
    using System;
    using System.Net.Sockets;
    using System.Text;
    using System.Security.Cryptography;

    using Adapter.SuppliesData.IqFeed.Handler;
    using BelbeNor;
    using System.Windows;
    using System.Windows.Media;
    using System.Windows.Threading;
    using System.Collections;
    using System.Collections.Generic;
    using DralaTec.Model;
    using System.Linq;
    using System.IO.Ports;
    using Adapter.SuppliesData.model;
    using System.Collections.ObjectModel;
    using BelbeNor.Model;
    using Adapter.SuppliesData.Properties;
    using System.Windows.Controls;


    public class IqFeedClass : AbstractSuppliesData
    {
        /// <summary>
        /// Admin socket state shared by WaitForData and OnReceive: the callback is created once,
        /// the buffer is replaced on every receive, and the flag stops the receive loop when false.
        /// </summary>
        AsyncCallback m_pfnAdminCallback;
        Socket m_sockAdmin;
        byte[] m_szAdminSocketBuffer;
        string m_sAdminIncompleteRecord;
        bool m_bAdminNeedBeginReceive;
        bool m_bRegistered;
        SuppliesModel _iq;
        Level1 level1;
        HistorySocket _historySocket;
        bool _messageOff;
        /// <summary>
        /// Last instrument matched by SubScribeTickAndQuote; GetHistory falls back to it and the
        /// history subscriptions use it.
        /// </summary>
        BelbeNor.ForeignInstrumentModel _symbolForIqFeed;

        public override void SetParam(SuppliesModel supplies)
        {
           
            _iq = supplies;
          
        }

        /// <summary>
        /// Writes symbol, timeframe and a date window into the shared model, then builds a new
        /// HistorySocket, replacing any earlier one. The window runs from 631 days before today to
        /// today, both formatted yyyy-MM-dd.
        /// </summary>
        public override void GetHistory(Adapter.SuppliesData.model.SuppliesDataHistoryReqest suuplies)
        {
             _iq.Symbol = suuplies.Symbol;
            _iq.IqFeedTimeFrameHistory  = Convert.ToInt32(suuplies.TimeFrame);
            _iq.IqFeedStartDateHistory = DateTime.Now.AddDays(-631).ToString("yyyy-MM-dd");
            _iq.IqFeedEndDateHistory = DateTime.Now.ToString("yyyy-MM-dd");
            // The history socket takes the instrument matching the requested symbol, or the one
            // last stored by SubScribeTickAndQuote when no match is found.
            this._symbolForIqFeed = GetInstrument(GetAllInstrumentFromIQ, suuplies.Symbol) ?? this._symbolForIqFeed;
            _historySocket = new Adapter.SuppliesData.IqFeed.Handler.HistorySocket(suuplies, this._symbolForIqFeed, this._iq.Connection);

          
            // Lowercasing lets "Min" or "MIN" match the "min" case; any other type string
            // subscribes nothing.
            SubScribeHistory(suuplies.Symbol, Convert.ToInt32(suuplies.TimeFrame), suuplies.TimeFrameType.ToLower());
           
        }

        /// <summary>
        /// Returns the shared MainWindow counter as it stands, without incrementing it.
        /// </summary>
        public override int GetNextId()
        {
            return MainWindow.CounterForIqFeedData;

        }
        public override void Connect()
        {
            CommonSupDataClass.CurrentState state = CheckSuppliesState();
            int controlhandle = _brm.Connection.ControlHandle;

            // An invalid product ID shows an error and returns before any state changes.
            if (!GetSetting.ProductIdIqFeed.IsValidProductID())
            {
                MessageBox.Show(Resources.regCodeErr, Resources.error, MessageBoxButton.OK, MessageBoxImage.Error);
                return;
            }

            // Only an inactive supplier is connected, so a repeated call while connecting or
            // active does nothing.
            if (CommonSupDataClass.CurrentState.NotActive == state)
            {
                CommonSupDataClass.SupplieState(_iq, controlhandle, _mw, CommonSupDataClass.Connecting, CommonSupDataClass.Purple);
                _brm.BalanceSet(String.Format("connecting..."));

                try
                {
                    _brm.BalanceSet(String.Format("connect..."));
                    CommonSupDataClass.SupplieState(_iq, controlhandle, _mw, CommonSupDataClass.Active, CommonSupDataClass.Green);
                   
                }
                catch
                {
                    _brm.BalanceSet(String.Format("no connect..."));
                    CommonSupDataClass.SupplieState(_iq, controlhandle, _mw, CommonSupDataClass.NotActive, CommonSupDataClass.Black);
                }
                

                // Level1 is built after the state is set and gets the main window by reference;
                // the subscription methods need it.
                level1 = new Adapter.SuppliesData.IqFeed.Handler.Level1(_iq, controlhandle, ref _mw);
            }
        }
        public override void Disconnect()
        {
            // A StandBy connection is left untouched. For any other connection the state is reset
            // to NotActive, but sockets are closed only when the state was Active.
            if (_iq.Connection != WsConnectMode.StandBy)
            {
                CommonSupDataClass.CurrentState state = CheckSuppliesState();

                int controlHandle = _iq.Connection.ControlHandle;

                if (CommonSupDataClass.CurrentState.Active == state)
                {
                    CommonSupDataClass.SupplieState(_iq, controlHandle, _mw, CommonSupDataClass.Disconnecting, CommonSupDataClass.Orange);
                    _brm.BalanceSet(String.Format("disconnecting..."));

                    if (m_sockAdmin != null)
                    {
                        m_sockAdmin.Shutdown(SocketShutdown.Both);
                        m_sockAdmin.Close(5000);

                    }

                    if (level1 != null)
                    {
                        // Cancelling the feed's token before closing its socket lets the feed loop
                        // stop. Socket.Close(int) takes a linger timeout in seconds for unsent
                        // data.
                        level1.FeedSocket._cts.Cancel();
                        if (level1 != null) level1.FeedSocket.sockfeed.Close(5000);
                        level1 = null;   
                    }
                }


                CommonSupDataClass.SupplieState(_iq, controlHandle, _mw, CommonSupDataClass.NotActive, CommonSupDataClass.Black);
                _brm.BalanceSet(null);

                // SubScribeTickAndQuote skips symbols already in this list, so clearing it lets
                // them be subscribed again after reconnecting.
                if (_allSymbol != null) _allSymbol.Clear();
            }


        }

        internal void SendRequestToIQFeed(String sCommand)
        {
            // Commands are ASCII text ending in CR LF, sent on the admin socket, which must
            // already be connected.
            byte[] szTemp = System.Text.Encoding.ASCII.GetBytes(sCommand + "\r\n");
            m_sockAdmin.Send(szTemp,0, szTemp.Length, SocketFlags.None);
        }

        private void WaitForData(String sSocketName)
        {
            if (m_pfnAdminCallback == null)
            {
                m_pfnAdminCallback = new AsyncCallback(this.OnReceive);
            }
            //alloc buffer for the admin socket
            m_szAdminSocketBuffer = new byte[8192];

            m_sockAdmin.BeginReceive(m_szAdminSocketBuffer, 0,m_szAdminSocketBuffer.Length, SocketFlags.None, m_pfnAdminCallback, "temp");
        }
        /// <summary>
        /// Ends one asynchronous receive and re-arms the next. The loop stops silently if
        /// EndReceive throws or the need-receive flag is false, and stops with a message when zero
        /// bytes arrive.
        /// </summary>
        private void OnReceive(IAsyncResult asyn)
        {
            int recv;

            try
            {
                recv = m_sockAdmin.EndReceive(asyn);
            }
            catch (Exception)
            {
                return;
            }

            //m_bAdminNeedBeginReceive will be false if disconnect was called
            if (m_bAdminNeedBeginReceive == false)
                return;

            //if the number of bytes received is zero, connection has gone, so inform user
            if (recv == 0)
            {
                MessageBox.Show(Resources.serverDis);
                return;
            }
            // The whole buffer is decoded, not just the received count, so its length is always
            // the buffer size.
            String sBuf = Encoding.ASCII.GetString(m_szAdminSocketBuffer);
            if (sBuf.Length > 0)
            {

                if ((int)sBuf[sBuf.Length - 1] == 0)
                {
                    if (sBuf.Length >= 2)
                    {
                        // When the trailing NUL follows a CR LF pair, the NUL is dropped before
                        // the pending partial record is prepended.
                        if ((int)sBuf[sBuf.Length - 2] == 10 && (int)sBuf[sBuf.Length - 3] == 13)
                        {
                            sBuf = m_sAdminIncompleteRecord + sBuf.Substring(0, sBuf.Length - 1);
                        }
                        else
                        {
                            sBuf = m_sAdminIncompleteRecord + sBuf;
                        }
                    }
                    else
                    {
                        sBuf = m_sAdminIncompleteRecord + sBuf;
                    }
                }
            }
            WaitForData("");

        }
        /// <summary>
        /// "Level2" maps to port 9200; any other name, including null, maps to 9100.
        /// </summary>
        private int GetIQFeedPort(String sPort)
        {
            if (sPort == "Level2")
            {
                return 9200;
            }
            else
                return 9100;
        }

        #region Subscribe
        /// <summary>
        /// The symbol is added to _allSymbol even when no instrument matches, so
        /// SubScribeTickAndQuote will not retry an unmatched symbol.
        /// </summary>
        private void SubScribeQuote(string sec)
        {
           _iq.IqFeedInstrumentFromListIq = GetInstrument(GetAllInstrumentFromIQ, sec);
                      
           if (_iq.IqFeedInstrumentFromListIq != null)
               level1.FeedSocket.Watches.Subscribe_Quote(_iq.IqFeedInstrumentFromListIq);

           if (!_allSymbol.Contains(sec))
                _allSymbol.Add(sec);

        }
        /// <summary>
        /// The instrument comes from _symbolForIqFeed, not from the symbol argument; unknown type
        /// strings do nothing.
        /// </summary>
        private void SubScribeHistory(string symbol, int timeFrame, string typeTimeFrame)
        {
            switch (typeTimeFrame)
            {
                case "tick":
                    this._historySocket.FeedSocket.Watches.Subscribe_Tick(_symbolForIqFeed, timeFrame);
                    break;
                case "sec":
                    this._historySocket.FeedSocket.Watches.Subscribe_Seconds(_symbolForIqFeed, timeFrame);
                    break;
                case "min":
                    this._historySocket.FeedSocket.Watches.Subscribe_Minutes(_symbolForIqFeed, timeFrame);
                    break;
            }
        }
        private void SubScribeTick(string symbol)
        {
            _iq.IqFeedInstrumentFromListIq =  GetInstrument(GetAllInstrumentFromIQ, symbol);

            if (_iq.IqFeedInstrumentFromListIq != null)
                level1.FeedSocket.Watches.Subscribe_Trade(_iq.IqFeedInstrumentFromListIq);

            if (!_allSymbol.Contains(symbol))
                _allSymbol.Add(symbol);
        }
        #endregion

        /// <summary>
        /// Returns the first instrument whose Symbol equals the argument exactly (case-sensitive),
        /// or null when none does.
        /// </summary>
        private BelbeNor.ForeignInstrumentModel GetInstrument(ObservableCollection<BelbeNor.ForeignInstrumentModel> foreignInstrumentList, string symbol)
        {
            IEnumerable<BelbeNor.ForeignInstrumentModel> kw2 = (from i in foreignInstrumentList where i.Symbol == symbol select i);
            foreach (var mw2 in kw2)
            {
                return mw2;
            }

            return null;
        }
        public override void SubScribeTickAndQuote(BaseRobotModel brm, ObservableCollection<BelbeNor.ForeignInstrumentModel> foreignInstrumentList)
        {
            if (!this._messageOff)
            {
                this._messageOff = true;
            }
            // Keeps distinct, non-empty symbols not yet subscribed that contain exactly one
            // underscore. "AAA_BBB" splits into two parts and passes; "AAA" and "A_B_C" are
            // dropped.
            IEnumerable<string> lir = (from i in brm.LastAddedTickerOrPairList
                                       where i != "" && !_allSymbol.Contains(i) && i.Split('_').Count() == 2
                                       select i).Distinct();
            foreach (var tickerOrPair in lir)
            {
                IEnumerable<BelbeNor.ForeignInstrumentModel> foreignInstrumentModel1 = (from i in foreignInstrumentList
                                                                                         where i.Symbol == tickerOrPair
                                                                                         select i);
                // Each instrument with the same symbol is stored and subscribed in turn, so
                // _symbolForIqFeed ends up holding the last match.
                foreach (BelbeNor.ForeignInstrumentModel foreignInstrumentModel2 in foreignInstrumentModel1)
                {
                    _symbolForIqFeed = foreignInstrumentModel2;
                    Sibscribes(brm, tickerOrPair);
                }
            }
        }
        private void Sibscribes(BaseRobotModel brm, string symbol)
        {
            // The prompt appears only for a symbol not yet recorded; recording happens later,
            // inside SubScribeTick or SubScribeQuote.
            if (!(_allSymbol.Contains(symbol)))
            {
                app_trial.MessageModel.MessageOnGui("IQFeed connect. Type ticker of symbol.", Colors.Blue);
            }

            // Tick types subscribe trades and Quote types subscribe quotes; any other type
            // subscribes nothing and leaves _allSymbol unchanged.
            switch (_iq.TypeData)
            {
                case TypeDataOfSupply.Tick:
                    SubScribeTick(symbol);
                    break;
                case TypeDataOfSupply.Quote:
                    SubScribeQuote(symbol);
                    break;
            }
        }
    }
}
