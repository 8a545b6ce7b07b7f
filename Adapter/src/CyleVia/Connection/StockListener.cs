/*
 * Receives UDP multicast datagrams for channel/feed pairs, each with an A and a B stream socket,
 * decodes them with Fast and raises OnFixMessageArrived once per decoded message. Start opens a
 * dated log file, finds the local interface address, creates the subscription list and starts a
 * background thread running Run. Subscribe and Unsubscribe then join or leave the multicast groups
 * from the caller's thread, while Run waits on every subscription socket with Socket.Select and
 * hands readable ones to ReadSocket. _subsLock guards the list between these threads. Stop clears
 * the loop flag, waits for the thread, unsubscribes everything and closes the log.
 */
using System;
using System.IO;
using System.Threading;
using System.Collections.Generic;
using System.Net;
using System.Net.Sockets;
using CyleVia.Model;
using CyleVia.Model.Connectivity;
using CyleVia.Coding;
using Microsoft.Win32;

namespace CyleVia.Connection
{
    public class StockListener
    {
        private Configuration _configuration;
        private Fast _fast;

        /// <summary>
        /// Local interface address, set in Start, used both as the bind address and as the
        /// multicast interface, so Subscribe needs Start to have run.
        /// </summary>
        private IPAddress _selfIp;
        /// <summary>
        /// Created in Start; changed by Subscribe and Unsubscribe while the reader thread
        /// enumerates it under _subsLock.
        /// </summary>
        private List<Subscription> _subscriptions;
        private readonly object _subsLock = new object();
        /// <summary>
        /// Loop flag read by Run and ReadSocket; cleared by Stop and by Unsubscribe once the list
        /// becomes empty.
        /// </summary>
        private bool _isWorking;
        private Thread _thread;
        private FileStream _log;


        /* Свойства */
        public Configuration Configuration { get { return _configuration; } }
        public Fast Fast { get { return _fast; } }


        #region - Events -
        /* Взаимодействие с приложением через события */
        public delegate void FixMessageArrived(ulong msgId, FixMessage msg, string channel, string feed, int stream);
        public event FixMessageArrived OnFixMessageArrived;
        #endregion


        /* Конструкторы */
        public StockListener(string networkCfg, string fastTemplate)
        {
            // Loads both the network configuration and the Fast templates from files; the other
            // constructor takes ready objects.
            _configuration = Configuration.LoadFromFile(networkCfg);
            _fast = new Fast();
            _fast.LoadFromFile(fastTemplate);
        }

        public StockListener(Configuration configuration, Fast fast)
        {
            _configuration = configuration;
            _fast = fast;
        }


        /// <summary>
        /// Определение собственного IP-адреса
        /// </summary>
        static string AcquireMoexIPAddress()
        {
            // Asks wmic, through a hidden cmd process, for the IP addresses of the adapter whose
            // default gateway equals the literal in the query.
            string cmd = "/C wmic nicconfig WHERE \"DefaultIPGateway='10.32.2.1'\" GET IPAddress";
            System.Diagnostics.ProcessStartInfo psi = new System.Diagnostics.ProcessStartInfo("CMD.exe", cmd);
            psi.WindowStyle = System.Diagnostics.ProcessWindowStyle.Hidden;
            psi.UseShellExecute = false;
            psi.RedirectStandardOutput = true;
            System.Diagnostics.Process p = System.Diagnostics.Process.Start(psi);
            // Output is read to the end before WaitForExit, so the child cannot stall on a full
            // output pipe.
            string output = p.StandardOutput.ReadToEnd();
            p.WaitForExit();
            int start = output.IndexOf('{');
            int end = output.IndexOf('}');
            // Returns null when no braced list appears; Start then fails in IPAddress.Parse before
            // any thread is created.
            if (start < 0 || end < start) return null;
            // Takes the first entry inside the braces and strips spaces and quotes: for {"a","b"}
            // the result is a.
            return output.Substring(start + 1, end - start - 1).Split(',')[0].Trim().Trim('"');
        }

        /// <summary>
        /// Привязка к интерфейсу Multicast-сокета
        /// </summary>
        private Socket ConfigureSocket(Feed feed)
        {
            Socket s = null;
            try
            {
                s = new Socket(AddressFamily.InterNetwork, SocketType.Dgram, ProtocolType.Udp);

                // Binds to the chosen interface and the feed port, then joins the feed's group on
                // that same interface, so only traffic arriving on that adapter is received.
                IPEndPoint local = new IPEndPoint(_selfIp, feed.Port);
                s.Bind(local);

                MulticastOption mcOpt = new MulticastOption(IPAddress.Parse(feed.Ip), _selfIp);
                s.SetSocketOption(SocketOptionLevel.IP, SocketOptionName.AddMembership, mcOpt);

                return s;
            }
            catch (Exception exc)
            {
                // On any failure the socket is closed, the error is shown in a dialog and null is
                // returned, which Subscribe treats as no connection.
                if (s != null) s.Close();
                System.Windows.Forms.MessageBox.Show(exc.Message + Environment.NewLine + exc.Source + Environment.NewLine + exc.StackTrace, "Configure socket", System.Windows.Forms.MessageBoxButtons.OK);
            }
            return null;
        }

        /// <summary>
        /// Выход из Multicast-группы и закрытие сокета
        /// </summary>
        private void CloseSocket(Socket s, Feed feed)
        {
            // Accepts null so Subscribe can pass a socket that failed to configure.
            if (s == null) return;
            try
            {
                MulticastOption mcOpt = new MulticastOption(IPAddress.Parse(feed.Ip), _selfIp);
                s.SetSocketOption(SocketOptionLevel.IP, SocketOptionName.DropMembership, mcOpt);
            }
            catch (Exception exc)
            {
                // A failed group drop is only reported to the console; the socket is closed
                // regardless.
                ClientDisconnected(s, exc);
            }
            s.Close();
        }

        /// <summary>
        /// Attaches to socket list ready to be polled for read
        /// </summary>
        private int AddReadSockets(List<Socket> rs)
        {
            // Counts the sockets added; Run treats zero as nothing to wait on.
            int attached = 0;

            lock (_subsLock)
            {
                foreach (Subscription s in _subscriptions)
                {
                    if (s.SocketA != null)
                    {
                        rs.Add(s.SocketA);
                        attached++;
                    }

                    if (s.SocketB != null)
                    {
                        rs.Add(s.SocketB);
                        attached++;
                    }
                }
            }

            return attached;
        }

        /// <summary>
        /// Возвращает параметры подписки по сокету
        /// </summary>
        private void AcquireChannelFeed(Socket s, out string channel, out string feed, out int stream)
        {
            // If the socket belongs to no subscription, the results stay null, null and 0.
            channel = null;
            feed = null;
            stream = 0;

            lock (_subsLock)
            foreach (Subscription subs in _subscriptions)
            {
                // The first subscription owning the socket wins; matching SocketA gives stream 0,
                // SocketB gives stream 1.
                if (subs.SocketA != null && subs.SocketA == s)
                {
                    channel = subs.Channel;
                    feed = subs.Feed;
                    stream = 0;
                    break;
                }
                else if (subs.SocketB != null && subs.SocketB == s)
                {
                    channel = subs.Channel;
                    feed = subs.Feed;
                    stream = 1;
                    break;
                }
            }
        }


        /// <summary>
        /// Чтение сокета
        /// </summary>
        private void ReadSocket(Socket s)
        {
            string channel;
            string feed;
            int stream;
            // Resolved before reading so each raised event carries the origin of the datagram.
            AcquireChannelFeed(s, out channel, out feed, out stream);


            // After the flag is cleared, remaining sockets of the current Select batch are skipped
            // without being read.
            if (_isWorking)
            {
                // Each Receive takes one datagram; 1500 bytes is the largest accepted here.
                byte[] rcvBuffer = new byte[1500];
                try
                {
                    int rcvBytes = s.Receive(rcvBuffer);
                    _fast.Decode(rcvBuffer, 0, rcvBytes);
                    ulong msgId;
                    // After decoding the datagram, messages are drained one by one: MarkOfMessages
                    // yields the next id, Next yields its message, and each pair is raised before
                    // the next is fetched.
                    while (_fast.MarkOfMessages(out msgId))
                    {
                        FixMessage msg = _fast.Next();
                        Raise_FixMessageArrived(msgId, msg, channel, feed, stream);
                        msg = null;
                    }
                }
                catch (Exception exc)
                {
                    System.Windows.Forms.MessageBox.Show(exc.Message + Environment.NewLine + exc.Source + Environment.NewLine + exc.StackTrace, "Read socket",System.Windows.Forms.MessageBoxButtons.OK);
                    // The socket stays in its subscription, so later Select rounds keep polling
                    // it.
                    ClientDisconnected(s, exc);
                }
            }
        }

        /// <summary>
        /// Запись в лог
        /// </summary>
        private void LogWrite(string logmsg)
        {
            try
            {
                // Writes one UTF-8 line of local time in "G" format, a tab and the message,
                // flushing every time; exceptions are swallowed, including when called before
                // Start leaves _log unset.
                byte[] data = System.Text.Encoding.UTF8.GetBytes(DateTime.Now.ToString("G") + "\t" + logmsg + Environment.NewLine);
                _log.Write(data, 0, data.Length);
                _log.Flush();
            }
            catch { }
        }

        /// <summary>
        /// Публикация факта закрытия сокета
        /// </summary>
        private void ClientDisconnected(Socket s, Exception exc)
        {
            Console.WriteLine("StockListener.ClientDisconnected: " + (s == null ? "null" : s.ToString()) + "; Exception: " + (exc == null ? "null" : exc.Message + System.Environment.NewLine + exc.StackTrace));
        }


        public void Run()
        {
            System.Windows.Forms.MessageBox.Show("START");

            while (_isWorking)
            {
                List<Socket> rs = new List<Socket>();

                int attached = AddReadSockets(rs);
                // Socket.Select throws when every list is empty, so with no subscriptions the loop
                // only sleeps one interval and looks again.
                if (attached == 0)
                {
                    Thread.Sleep(Configuration.IntervalMilliseconds);
                    continue;
                }
                // Select trims rs to the sockets that have data; on timeout rs comes back empty
                // and the loop rebuilds it from the current subscriptions.
                Socket.Select(rs, null, null, Configuration.IntervalMilliseconds);

                for (int i = 0; i < rs.Count; ++i)
                {
                    ReadSocket(rs[i]);
                }
            }

            System.Windows.Forms.MessageBox.Show("FINISH");
        }

        public void Start()
        {
            // Appends to a file named after today's date (yyyyMMdd.log) in the current directory,
            // readable by other processes while open.
            _log = File.Open(Directory.GetCurrentDirectory() + @"\" + DateTime.Now.ToString("yyyyMMdd") + ".log", FileMode.Append, FileAccess.Write, FileShare.Read);
            _selfIp = IPAddress.Parse(AcquireMoexIPAddress());
            // Each Start begins with an empty subscription list.
            _subscriptions = new List<Subscription>();
            _isWorking = true;
            _thread = new Thread(this.Run);
            _thread.Start();
        }

        public void Stop()
        {
            _isWorking = false;
            // Joining before the unsubscribes means the reader thread no longer touches sockets
            // that are about to close.
            _thread.Join();
            // Iterates over a copy because Unsubscribe removes entries from the list.
            foreach (Subscription s in _subscriptions.ToArray())
            {
                this.Unsubscribe(s.Channel, s.Feed);
            }

            _log.Flush();
            _log.Close();
        }

        public bool Subscribe(string channel, string feed)
        {
            // A repeated channel/feed pair returns true without opening new sockets.
            foreach (Subscription s in _subscriptions)
            {
                if (s.Channel == channel && s.Feed == feed)
                {    //! Такая подписка уже была создана
                    return true;
                }
            }

            string msg;
            bool noerr = true;
            Feed aFeed = _configuration[channel][feed].FeedA;

            Socket socketA = ConfigureSocket(aFeed);
            if (socketA == null)
            {
                msg = String.Format("Subscribe channel:[{0}] feed:[{1}] stream A: no connection to '{2}:{3}'", channel, feed, aFeed.Ip, aFeed.Port);
                System.Windows.Forms.MessageBox.Show(msg);
                LogWrite(msg);
                noerr = false;
            }

            Socket socketB = ConfigureSocket(_configuration[channel][feed].FeedB);
            if (socketB == null)
            {
                msg = String.Format("Subscribe channel:[{0}] feed:[{1}] stream B: no connection to '{2}:{3}'", channel, feed, aFeed.Ip, aFeed.Port);
                System.Windows.Forms.MessageBox.Show(msg);
                LogWrite(msg);
                noerr = false;
            }

            // The subscription is kept only if both streams connected; otherwise both sockets are
            // closed, including one that did succeed.
            if (noerr)
            {
                Subscription s = new Subscription();
                s.Channel = channel;
                s.Feed = feed;
                s.SocketA = socketA;
                s.SocketB = socketB;
                lock (_subsLock) _subscriptions.Add(s);
            }
            else
            {
                CloseSocket(socketA, aFeed);
                CloseSocket(socketB, _configuration[channel][feed].FeedB);
            }

            return noerr;
        }

        public bool Unsubscribe(string channel, string feed)
        {
            Subscription _s = null;
            // Finds the first subscription with the same channel and feed.
            foreach (Subscription s in _subscriptions)
            {
                if (s.Channel == channel && s.Feed == feed)
                {
                    _s = s;
                    break;
                }
            }

            if (_s != null)
            {
                CloseSocket(_s.SocketA, _configuration[channel][feed].FeedA);
                CloseSocket(_s.SocketB, _configuration[channel][feed].FeedB);
                lock (_subsLock) _subscriptions.Remove(_s);
                // Removing the last subscription ends Run's loop and its thread; a later Subscribe
                // gets no reader until Start is called again.
                if (_subscriptions.Count == 0) _isWorking = false;
            }
            // Returns true even when no such subscription exists.
            return true;
        }

        private void Raise_FixMessageArrived(ulong msgId, FixMessage msg, string channel, string feed, int stream)
        {
            if (OnFixMessageArrived != null)
            {
                OnFixMessageArrived(msgId, msg, channel, feed, stream);
            }
        }
    }
}
