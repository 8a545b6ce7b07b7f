/*
 * Tests proxy servers by sending an HTTP GET through each configured proxy and filling in result
 * rows. The start button runs a BackgroundWorker whose work method walks every exchange and, for
 * each checked option or instrument, sends one request per proxy. Each request adds its row to the
 * shared static result list at once and fills it in later from a separate task. When the worker
 * ends, the start button is enabled again and the terminal's statistic proxy is set. Cancel asks
 * the worker to stop and closes the window.
 */
using System;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Diagnostics;
using System.Diagnostics.CodeAnalysis;
using System.Linq;
using System.Net;
using System.Net.Http;
using System.Net.Http.Headers;
using System.Net.NetworkInformation;
using System.Net.Sockets;
using System.Text;
using System.Threading.Tasks;
using System.Windows;
using Adapter;
using Adapter.Model.CryptoProxy;
using Adapter.ViewModel.CryptoProxyWizard;
using NLog;
using BelbeNor;
using BelbeNor.ViewModel;

namespace TerminalZenravo.View.MainSettingWizard
{
    /// <summary>
    /// Interaction logic for WindowTestIp.xaml
    /// </summary>
    public partial class WinTestIp : Window
    {
        #region Поля

        private ObservableCollection<CryptoProxySetting> _colProxy;
        /// <summary>
        /// Static, so every window instance shares it; each run replaces it with a new list.
        /// </summary>
        private static ObservableCollection<CryptoProxyResultRequestTestIpModel> _resultTestRequests;
        private AllTerminals _allTerminal;
        /// <summary>
        /// Running request number shown in each row's first StatusCode label; it is reset at the
        /// start of each run and incremented once per request.
        /// </summary>
        int _indexIp = 0;
        private BackgroundWorker woker;
        private int _curStep;
        private DateTime _startTestIp;
        #endregion

        #region  Конструктор + методы подготовки коллекции  =============================================================
        public WinTestIp(AllTerminals allTerminal, ObservableCollection<CryptoProxySetting> ipSetting)
        {
            InitializeComponent();
          
            _allTerminal = allTerminal;
            _colProxy = ipSetting.ToObservableCollection();
            DataContext = _colProxy;
        }

        void UpdateSetting()
        {
            this.UpdateLayout();
        }

        #endregion

        #region Обработчики центральных событий BackgroundWorker ========================================================

        private void Work(Object sender, DoWorkEventArgs e)
        {
            RunTestProxyIp();
        }

        private void BackgroundWorker1_ProgressChanged(object sender, ProgressChangedEventArgs e)
        {
        }

        private void RunWokerCompleteWork(object sender, RunWorkerCompletedEventArgs e)
        {
            BtnStartTestIp.IsEnabled = true;

            // Runs on the UI thread after the worker ends; no proxy in the list - no statistic proxy.
            _allTerminal.CryptoProxyStatistic = _allTerminal.CryptoProxySettings.FirstOrDefault();
        }

        #endregion
        private void BtnStartTestIp_Click(object sender, RoutedEventArgs e)
        {
            // A new worker is made on each click, and the start button stays disabled until that
            // worker's completion handler runs.
            woker = new BackgroundWorker();
            woker.DoWork += Work;
            woker.ProgressChanged += BackgroundWorker1_ProgressChanged;
            woker.RunWorkerCompleted += RunWokerCompleteWork;
            woker.RunWorkerAsync();
            woker.WorkerReportsProgress = true;
            woker.WorkerSupportsCancellation = true;
            BtnStartTestIp.IsEnabled = false;
        }

        #region Метод обработки запроса

        /// <summary>
        /// Основан на открытии соединения HTTP и http web request
        /// Создает сессию для прокси 
        /// 
        /// </summary>
        private void RunTestProxyIp()
        {
            // The counter, the result list and the start time are reset so that a new run numbers
            // its requests from 0.
            _indexIp = 0;
            _resultTestRequests = new ObservableCollection<CryptoProxyResultRequestTestIpModel>();
            _startTestIp = DateTime.Now;

            // SetTestExchange runs once per checked option and once per checked instrument. An
            // exchange with two checked options, one checked instrument and three proxies
            // therefore produces 3 × 3 = 9 requests.
            foreach (var exchange in _allTerminal.ListExchange)
            {
                foreach (var instrOption in exchange.ListAvaliableOptionsSeries)
                {
                    foreach (var optionInstr in instrOption.ListOption)
                    {
                        if(optionInstr.IsChecked) SetTestExchange(exchange);
                    }
                }

                foreach (var instument in exchange.AvalibleInstrumentsByClassCode)
                {
                    if (instument.IsChecked) SetTestExchange(exchange);
                }
            }
        }

        /// <summary>
        /// Sends one security request per proxy, using the exchange's RequestSecurity address.
        /// </summary>
        private void SetTestExchange(CryptoProxyExhange exhange)
        {
            foreach (var proxy in _colProxy)
                HTTPS_GET(exhange, proxy, exhange.RequestSecurity, "security");
        }
        #endregion

        private void BtnCancelTestIp_Click(object sender, RoutedEventArgs e)
        {
            // woker is null until the first start, so cancelling before any run only closes the
            // window.
            if (woker != null) woker.CancelAsync();
            Close();
        }

        private async void HTTPS_GET( CryptoProxyExhange exhange, CryptoProxySetting crypto, string targetUrl , string typeRequest)
        { 
            // An exchange with no request address of its own is tested against the fixed address.
            if (string.IsNullOrEmpty(targetUrl))
                targetUrl = "https://ya.ru";

            // The client address comes from the first Ethernet interface that is up. When there is
            // none, or it has no IPv4 unicast address, ClientIp is empty.
            var netIf = NetworkInterface.GetAllNetworkInterfaces().FirstOrDefault(z => z.OperationalStatus.Equals(OperationalStatus.Up) && z.NetworkInterfaceType.Equals(NetworkInterfaceType.Ethernet));

            var sentData = new StringBuilder();
            var recvData = new StringBuilder();
            string resultTest = string.Empty;

            // The row starts with placeholder values. IsAvailable stays "unknown exception" unless
            // the request succeeds or an exception adds text, and RequestTime is not changed
            // afterwards.
            var resultRequest = new CryptoProxyResultRequestTestIpModel
            {
                IsChecked = true,
                MarketCode = exhange.ExchangeCryptoCode.ToString(),
                GetRequestDt = DateTime.Now.ToShortDateString(),
                IsAvailable = "unknown exception",
                Proxy = crypto.Ip + ":" + crypto.Port,
                StatusCode = $"Запрос {typeRequest} {_indexIp++}",
                RequestTime = "0 с",
                ClientIp = netIf == null ? "" : netIf.GetIPProperties().UnicastAddresses.Select(z => z.Address).FirstOrDefault(z => z.AddressFamily.Equals(AddressFamily.InterNetwork))?.ToString() ?? "",
                TargetHost = targetUrl
            };

            // The row is listed before the request runs, so it appears even when no response ever
            // arrives.
            _resultTestRequests.Add(resultRequest);

            // Requests go through the proxy at Ip:Port using the setting's login and password. The
            // true argument makes local addresses bypass the proxy, and the headers ask that no
            // cached copy be used.
            var reqestHttp = new HttpClient(new HttpClientHandler()
            {
                Proxy = new WebProxy($"{crypto.Ip}:{crypto.Port}", true)
                {
                    Credentials = new NetworkCredential(crypto.Login, crypto.Password)
                }
            })
            {
                // Request properties. 
                DefaultRequestHeaders =
                {
                    CacheControl = new CacheControlHeaderValue
                    {
                        NoCache = true,
                        NoStore = true
                    }
                    ,
                    Connection = { "keep-alive" }
                }
            };// клиент для принятия и отправки сообщений

            // After 30 seconds GetAsync is cancelled and throws, and the catch block records the
            // error text.
            reqestHttp.Timeout = new TimeSpan(0, 0, 0, 30);
            // The request and the row updates run inside this task, so HTTPS_GET returns right
            // after Start and the caller moves on to the next proxy.
            var t = new Task(async () =>
            {
                // Measures the time until GetAsync returns, which by default includes reading the
                // response body.
                var owh = Stopwatch.StartNew();
                try
                {
                    // The request goes to targetUrl, which is also stored in TargetHost.
                    var result = await reqestHttp.GetAsync(targetUrl);
                    owh.Stop();
                    resultRequest.IsAvailable = result.IsSuccessStatusCode ? $"TEST request sucessfull with {crypto.Name} wait time {owh.Elapsed}" : resultRequest.IsAvailable; ;
                    string content;
                    if (result.IsSuccessStatusCode)
                    {
                        resultRequest.IsAvailable = $"TEST request sucessfull with {crypto.Name} wait time {owh.Elapsed}";

                        var byteArrayContent = await result.Content.ReadAsByteArrayAsync();
                        // The body bytes are decoded as windows-1251, whatever charset the
                        // response declares.
                        content = Encoding.GetEncoding("windows-1251").GetString(byteArrayContent);
                        // Only the first line of the body is parsed. A first line "a b c" sets
                        // StatusText to "b" and StatusCode to "a b c " with a trailing space,
                        // replacing the request number label; a one-word line leaves StatusText
                        // empty.
                        var firstLineContentResult = content.Split('\n')[0];
                        var firstLineContentResultWords = firstLineContentResult.Split(' ');
                        var headerContentSB = new StringBuilder();

                        resultRequest.StatusText = firstLineContentResultWords.Length < 2 ? "" : $"{firstLineContentResultWords[1]}";

                        foreach (var str in firstLineContentResultWords)
                        {
                            headerContentSB.Append(str + " ");
                        }
                        resultRequest.StatusCode = $"{headerContentSB.ToString()}";

                        Task.Run(() => AnalyzeResponse());
                    }
                    else
                    {
                        // On a non-success status, IsAvailable keeps its placeholder and this text
                        // stands in for the body.
                        content = $"result.IsSuccessStatusCode = {result.IsSuccessStatusCode}";
                    }

                    var sentDataBody = new StringBuilder();
                    // Headers of the sent request and of its content are gathered into sentData;
                    // the response headers, content headers and body go into recvData.
                    foreach (var sentHead in result.RequestMessage.Headers)
                        sentData.AppendLine($"{sentHead.Key}: {string.Join("|", sentHead.Value)}");

                    if (result.RequestMessage.Content != null)
                        foreach (var sentHead in result.RequestMessage.Content.Headers)
                            sentData.AppendLine($"{sentHead.Key}: {string.Join("|", sentHead.Value)}");

                    sentData.AppendLine(sentDataBody.ToString());

                    foreach (var recvHead in result.Headers)
                        recvData.AppendLine($"{recvHead.Key}: {string.Join("|", recvHead.Value)}");
                    foreach (var recvHead in result.Content.Headers)
                        recvData.AppendLine($"{recvHead.Key}: {string.Join("|", recvHead.Value)}");

                    recvData.AppendLine(content);



                }
                catch (Exception exception)
                {
                    // recvData may already hold headers when the failure comes late. Its lines are
                    // appended to whatever IsAvailable holds, with no separator before the first
                    // one, up to and including the first line containing "LocalEndPoint", or all
                    // lines if none does.
                    recvData.AppendLine(exception.ToString());
                    foreach (var recvHead in recvData.ToString().Split('\n'))
                    {
                        resultRequest.IsAvailable += recvHead + "\n";
                        if (recvHead.Contains("LocalEndPoint"))
                        {
                            break;
                        }
                    }
                }

            });

            t.Start();
        }
        /// <summary>
        /// Анализ правильности ответа. 
        /// </summary>
        [SuppressMessage("ReSharper", "UnusedLocalFunctionReturnValue")]
        private void AnalyzeResponse()
        {
        }
        private void Window_Closing(object sender, CancelEventArgs e)
        {
        }

    }
}
