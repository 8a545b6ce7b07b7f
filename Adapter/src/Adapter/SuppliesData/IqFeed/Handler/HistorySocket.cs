/*
 * Requests historical bars from a local IQFeed lookup port and turns the comma-separated replies
 * into candles. Connect reads the port from a config file, opens a loopback TCP socket and starts
 * a receive loop in which OnReceive re-arms itself through WaitForData. GetData registers a
 * request under its SubId and writes a HIT command. Replies are split into lines and buffered
 * until a chunk containing '!' arrives. SetCandleForHistory then matches the batch to its request,
 * appends candles and hands finished requests to the IqFeedClass queue. Connect must run before
 * GetData, because it creates the socket.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Text;
using Adapter.SuppliesData.model;
using IQFeed.Barfolders.Common;
using IQFeed.Data;
 using candle = BelbeNor.Table.Candle;

namespace Adapter.SuppliesData.IqFeed.Handler
{
    internal class HistorySocket
    {
        private AsyncCallback m_pfnLookupCallback;

        private Socket m_sockLookup;
        /// <summary>
        /// One receive buffer, reused by every BeginReceive call on the lookup socket.
        /// </summary>
        private byte[] m_szLookupSocketBuffer;
        

        /// <summary>
        /// Text after the last newline of a chunk, kept so the next chunk can complete that line.
        /// </summary>
        private string m_sLookupIncompleteRecord = "";
        private Boolean m_bLookupNeedBeginReceive = true;
        /// <summary>
        /// Gates re-arming the receive loop; it is cleared when a receive fails or the peer closes.
        /// </summary>
        private bool connect;
        private readonly IqFeedClass _iqFeed;
        /// <summary>
        /// Complete reply lines collected across chunks until a batch ends.
        /// </summary>
        private readonly List<string> _historyData;
        /// <summary>
        /// Requests awaiting replies, looked up by SubId.
        /// </summary>
        private readonly List<SuppliesDataHistoryReqest> _suppliesDataHistoryReqestsList;


        public HistorySocket(IqFeedClass iqFeed)
        {
            _suppliesDataHistoryReqestsList=new List<SuppliesDataHistoryReqest>(){ };
            _historyData = new List<string>();
            _iqFeed = iqFeed;
        }

        public void Connect()
        {
            // An unknown port name yields -1, which makes IPEndPoint throw.
            var lport = GetIQFeedPort("HDataPort");

            m_szLookupSocketBuffer = new byte[250000];
            m_sockLookup = new Socket(AddressFamily.InterNetwork, SocketType.Stream, ProtocolType.Tcp);
            var ep = new IPEndPoint(IPAddress.Loopback, lport);
            m_sockLookup.Connect(ep);


            if (!m_sockLookup.Connected)
            {
                connect = false;
            }
            connect = true;

            WaitForData("LOOKUP");
        }

        private void WaitForData(string sSocketName)
        {
            if (sSocketName == "LOOKUP")
            {
                if (m_pfnLookupCallback == null)
                    m_pfnLookupCallback = OnReceive;
            }

            var theSocPkt = new SocketPacket();
            if (sSocketName == "LOOKUP")
            {
                theSocPkt.thisSocket = m_sockLookup;
                theSocPkt.dataArrayBuffer = m_szLookupSocketBuffer;
            }


            // BeginReceive is only issued while the socket exists and the connect flag is set, so
            // clearing the flag ends the loop.
            if (m_sockLookup != null && connect)
                m_sockLookup.BeginReceive(theSocPkt.dataArrayBuffer, 0, theSocPkt.dataArrayBuffer.Length,
                    SocketFlags.None, m_pfnLookupCallback, theSocPkt);
        }

        private void OnReceive(IAsyncResult asyn)
        {
            var theSockId = (SocketPacket)asyn.AsyncState;
            int iRx;
            try
            {
                iRx = theSockId.thisSocket.EndReceive(asyn);
            }
            catch (Exception)
            {
                connect = false;
                return;
            }
            // Zero bytes means the remote side closed the stream.
            if (iRx == 0)
            {
                connect = false;
                return;
            }
            // UTF-8 decoding produces at most one char per byte, so iRx chars always suffice.
            var chars = new char[iRx + 1];
            var d = Encoding.UTF8.GetDecoder();
            var charLen = d.GetChars(theSockId.dataArrayBuffer, 0, iRx, chars, 0);

            var szData = "";
            if (charLen > 0)
            {
                szData = m_sLookupIncompleteRecord + new string(chars, 0, charLen);

                // With no newline, nLastBreak is -1, so the whole text is kept as incomplete and
                // nothing is added. For "a\nb", "a" is stored and "b" waits for the next chunk.
                var nLastBreak = szData.LastIndexOf('\n');
                m_sLookupIncompleteRecord = szData.Substring(nLastBreak + 1);
                _historyData.AddRange(szData.Substring(0, nLastBreak + 1)
                    .Split(new[] { "\r\n", "\n" }, StringSplitOptions.RemoveEmptyEntries));
            }

            // A chunk containing '!' ends the batch; the leftover partial text is flushed as a
            // line too.
            var hasData = m_sockLookup.Connected && szData.Contains('!');
            if (hasData)
            {
                if (m_sLookupIncompleteRecord != "")
                    _historyData.Add(m_sLookupIncompleteRecord);
                m_sLookupIncompleteRecord = "";

                Array.Clear(m_szLookupSocketBuffer, 0, m_szLookupSocketBuffer.Length);
                // The batch is copied and the shared list cleared, so lines from the next receive
                // start a new batch.
                var listHis = _historyData.ToList();
                _historyData.Clear();
                // Any parse or lookup failure drops the batch silently, and the loop still re-arms
                // below.
                try
                {
                    SetCandleForHistory(listHis);
                }
                catch (Exception)
                {
                }
            }

            try
            {
                WaitForData("LOOKUP");
            }
            catch (Exception)
            {
                connect = false;
            }
        }

        private void SetCandleForHistory(List<string> listMessage)
        {
            // The request id is read from a comma field of the batch's last line. If no pending
            // request has that id, the batch is discarded.
            var item = listMessage[listMessage.Count - 1];
            var id = int.Parse(item.Split(',')[listMessage.Count]);
            var data = GetSuppliesReqest(id);
             
            if (data != null)
            {
                var tf = GetTimeFrameFromDic(data);

                foreach (string message in listMessage)
                {
                    // Lines of 10 chars or fewer are skipped as non-bar lines. Fields 0 to 5 are
                    // date, open, high, low, close and volume.
                    if (message.Length > 10)
                    {
                        var splitedMessage = message.Split(',');
                        var date = DateTime.ParseExact(splitedMessage[0],
                            tf > 59 ? "yyyy-MM-dd HH:mm:ss" : "yyyy-MM-dd HH:mm:ss",
                            CultureInfo.InvariantCulture);

                        data.History.Candles.Add(new candle()
                        {
                            Date = date,
                            Open = double.Parse(splitedMessage[1], CultureInfo.InvariantCulture),
                            High = double.Parse(splitedMessage[2], CultureInfo.InvariantCulture),
                            Low = double.Parse(splitedMessage[3], CultureInfo.InvariantCulture),
                            Close = double.Parse(splitedMessage[4], CultureInfo.InvariantCulture),
                            Volume = double.Parse(splitedMessage[5], CultureInfo.InvariantCulture),
                            Oi = 0
                        });
                    }
                }

                // While IsContinue is set, the request stays pending, so later batches with the
                // same id keep adding candles to it.
                if (data.IsContinue == false)
                {
                    data.IsComplete = false;
                    data.History.IsHistoryComplate = false;

                    _iqFeed.AddHistoryCandleToQue(new Tuple<SuppliesDataHistoryReqest, bool>(data, true));
                    // Removing by SubId lets a later request reuse the id without SingleOrDefault
                    // seeing a duplicate.
                    _suppliesDataHistoryReqestsList.RemoveAll(c => c.SubId == data.SubId);
                }
            }
        }

        private SuppliesDataHistoryReqest GetSuppliesReqest(int id)
        {
            // Two pending requests with the same SubId make SingleOrDefault throw, which ends in
            // OnReceive's empty catch.
            return _suppliesDataHistoryReqestsList.SingleOrDefault(c => c.SubId == id);
        }

        private int GetTimeFrameFromDic(SuppliesDataHistoryReqest data)
        {
            return data.TimeFrame;
        }

        /// <summary>
        /// Builds "HIT,code,timeframe,start,end,maxpoints,,,subId" with CRLF and writes it on the
        /// lookup socket, whose reply arrives in OnReceive.
        /// </summary>
        public void GetData(SuppliesDataHistoryReqest data)
        {
            _suppliesDataHistoryReqestsList.Add(data);

            var command = new StringBuilder();

            var ds = data.DataSource;
            var code = ds.Code;
            var pr = ds.Period;

            var startDateTime = data.StartDateTime;

            var finishDateTime = data.FinishDateTime;

            // A point limit is sent only when no finish time is given. For example, an unset
            // finish with MaximumDatapoints 500 sends 500, while a set finish sends an empty
            // field.
            var maximumDatapoints = finishDateTime.CompareTo(DateTime.MinValue) == 0 ? data.MaximumDatapoints : 0;
            
            // Only minute periods pass their own interval; every other period sends "1".
            var timeFrame = pr == PeriodEts.Minute ? ((int) ds.Timeframe).ToString() : "1";

            command.Append("HIT," + code + "," + timeFrame);

            // A DateTime.MinValue start or finish leaves that field empty.
            command.Append(startDateTime.CompareTo(DateTime.MinValue) == 0
                ? ","
                : "," + startDateTime.Date.ToString("yyyyMMdd") + " " + startDateTime.TimeOfDay + ",");

            command.Append(finishDateTime.CompareTo(DateTime.MinValue) == 0
                ? ","
                : finishDateTime.Date.ToString("yyyyMMdd") + " " + finishDateTime.TimeOfDay + ",");

            command.Append(maximumDatapoints == 0 ? "" : "" + maximumDatapoints);
            command.Append(",,");

            command.Append("," + data.SubId);
            command.Append("\r\n");

            var sizeData = command.Length;
            var n = m_sockLookup.Send(Encoding.Default.GetBytes(command.ToString().ToCharArray()), 0, sizeData,
                SocketFlags.None);
        }

        /// <summary>
        /// Opens its own loopback connection for a single command, appending CRLF when needed, and
        /// does not keep the socket.
        /// </summary>
        private void SendRequestToIQFeed(string sCommand)
        {
            var lport = GetIQFeedPort("HDataPort");
            var szServerName = "127.0.0.1";
            var addr = Dns.GetHostAddresses(szServerName)[0];
            var ep = new IPEndPoint(addr, lport);
            var sendToSocket = new Socket(AddressFamily.InterNetwork, SocketType.Stream, ProtocolType.Tcp);


            sendToSocket.Connect(ep);


            var sSendData = sCommand;
            if (!sSendData.EndsWith("\r\n"))
                sSendData += "\r\n";

            sendToSocket.Send(Encoding.Default.GetBytes(sSendData.ToCharArray()),
                0, sSendData.Length, SocketFlags.None);
        }

        /// <summary>
        /// Reads only the first line of the file, expected as "key=Name:port,Name:port". For
        /// "x=HDataPort:9100,Level1Port:5009", "HDataPort" gives 9100; a name not listed gives -1.
        /// </summary>
        private int GetIQFeedPort(string sPort)
        {
            var rdr = System.IO.File.OpenText(@"c:\IQFeed\iqconnect.txt");
            var sLine = rdr.ReadLine();
            var arrValue = sLine.Split('=');
            var arrPorts = arrValue[1].Split(',');
            rdr.Close();

            var iqFeedPort = -1;
            foreach (var s in arrPorts)
            {
                var arPort = s.Split(':');
                if (arPort[0] == sPort)
                {
                    iqFeedPort = Convert.ToInt32(arPort[1]);
                    break;
                }
            }

            return iqFeedPort;
        }
    }
}
