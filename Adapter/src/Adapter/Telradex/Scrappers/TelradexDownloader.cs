/*
 * Downloads quote files for scheduled items through one shared instance. A caller sets Schedule
 * and Warehouse, then calls Download, which walks the schedule in order, logs each entry through
 * OnNewLogItem and downloads it synchronously. For each entry the item and its section are looked
 * up in the warehouse to build a folder under My Documents and a file name, and the schedule entry
 * builds the URL. Existing files are skipped. DownloadPeriod does the same for one entry with an
 * explicit date range.
 */
using System;
using System.Linq;
using System.IO;
using System.Xml.Serialization;
using System.Net;
using Adapter.Telradex.Enumeration.Telradex;
using Adapter.Telradex.Translation.TelradexToSad;
using Adapter.Telradex.Model.Schedule;
using Adapter.Telradex.Model.Stock;
using System.Runtime.CompilerServices;

namespace Adapter.Telradex.Scrappers
{
    /// <summary>
    /// Каркас классической библиотеки паттерна Singleton
    /// </summary>
    public partial class TelradexDownloader
    {
        /// <summary>
        /// Guards creation of the single instance across threads.
        /// </summary>
        protected static object _lock = new object();
        protected static TelradexDownloader _instance;

        private Schedule _schedule;
        private EmitentsWarehouse _warehouse;

        public static TelradexDownloader Instance
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get
            {
                // The check outside the lock skips locking once the instance exists. The second
                // check inside the lock stops two threads that both saw null from creating two
                // instances.
                if (_instance == null)
                {
                    lock (_lock)
                    {
                        TelradexDownloader instance = _instance;
                        if (instance == null)
                        {
                            instance = (_instance = new TelradexDownloader());
                        }
                    }
                }
                return _instance;
            }
        }

        public Schedule Schedule
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get => _schedule;
            [MethodImpl(MethodImplOptions.NoInlining)]
            set => _schedule = value;
        }

        public EmitentsWarehouse Warehouse
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get => _warehouse;
            [MethodImpl(MethodImplOptions.NoInlining)]
            set => _warehouse = value;
        }

        public event NewLogItem OnNewLogItem;

        /// <summary>
        /// Does nothing when there are no subscribers, and handlers run on the calling thread.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        protected void Raise_OnNewLogItem(string item)
        {
            this.OnNewLogItem?.Invoke(item);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public void Download()
        {
            // With no schedule or no warehouse, Download returns silently without logging.
            if (this._schedule == null) return;
            if (this._warehouse == null) return;

            foreach (EmitentsItemSchedule sched in _schedule.Items)
            {
                // Log line is "yyyy-MM-dd HH:mm:ss, " plus item name and period name. Enum.GetName
                // returns null for an undefined period, which concatenates as empty. The indexer
                // looks the item up by IdeaID.
                this.Raise_OnNewLogItem(string.Format("{0:yyyy-MM-dd HH:mm:ss}, ", DateTime.Now) + Warehouse[sched.IdeaID].Name + ", " + Enum.GetName(typeof(ImtsDownloaderItemPeriod), sched.Period));

                // Each download finishes before the next entry starts. An exception from one entry
                // ends the whole loop.
                this.DownloadSingle(sched);
            }
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private void DoDownload(string fileName, string url)
        {
            // An existing file is never overwritten; only a log line is written.
            if (!File.Exists(fileName))
            {
                this.Raise_OnNewLogItem(string.Format("{0:yyyy-MM-dd HH:mm:ss}, ", DateTime.Now) + "Started to download the file: " + new FileInfo(fileName).Name);

                WebClient webClient = new WebClient();
                // Every request sends this fixed Referer header. DownloadFile blocks until the
                // file is written and throws on network or file errors.
                webClient.Headers.Add(HttpRequestHeader.Referer, "http://www.telradex.ru/analysis/profile0000103002/default.asp");
                webClient.DownloadFile(url, fileName);

                this.Raise_OnNewLogItem(string.Format("{0:yyyy-MM-dd HH:mm:ss}, ", DateTime.Now) + "Downloaded the file: " + new FileInfo(fileName).Name);
            }
            else
            {
                this.Raise_OnNewLogItem(string.Format("{0:yyyy-MM-dd HH:mm:ss}, ", DateTime.Now) + "Not so fast road runner, the destination file already exists: " + new FileInfo(fileName).Name);
            }
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private void DownloadSingle(EmitentsItemSchedule sched)
        {
            String saveDir;
            String saveName;

            EmitentsItem curIdea = Warehouse[sched.IdeaID];

            // determine whether we should create directory or not
            if (sched.CreateDir.ValueBool)
            {
                // find section
                EmitentsSection curEmitentsSection = Warehouse[curIdea];

                // Example: Dir "Quotes", section "Banks", item "ABC" gives
                // MyDocuments\Quotes\Banks\ABC; without CreateDir, files go straight into
                // MyDocuments\Quotes.
                saveDir = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.MyDocuments), sched.Dir.ValueString, curEmitentsSection.Name, curIdea.Name);
            }
            else
            {
                saveDir = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.MyDocuments), sched.Dir.ValueString);
            }

            // create directory is not exists
            if (!Directory.Exists(saveDir))
            {
                // CreateDirectory also creates any missing parent folders.
                Directory.CreateDirectory(saveDir);
            }

            // filename to save
            saveName = Path.Combine(saveDir, curIdea.Name + "." + sched.OutputFormat.ValueString);

            // filename exlude datetime
            if (!sched.DateTimeSave.ValueBool)
            {
                // filename include datetime
                saveName = Path.Combine(saveDir, curIdea.Name + "." + sched.From.ValueString + "-" + sched.To.ValueString + "." + sched.OutputFormat.ValueString);
            }

            // The URL is built from the section's ID and the item's ID.
            this.DoDownload(saveName, sched.ToTelradexUrl(Warehouse[curIdea].ID, curIdea.ID));
        }

        /// <summary>
        /// Same folder and file naming as DownloadSingle, but the URL uses the from and to
        /// arguments. The file name still takes its range from sched.From and sched.To. Nothing is
        /// logged before the download.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public void DownloadPeriod(DateTime from, DateTime to, EmitentsItemSchedule sched)
        {
            String saveDir;
            String saveName;

            EmitentsItem curIdea = Warehouse[sched.IdeaID];

            // determine whether we should create directory or not
            if (sched.CreateDir.ValueBool)
            {
                // find section
                EmitentsSection curEmitentsSection = Warehouse[curIdea];

                saveDir = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.MyDocuments), sched.Dir.ValueString, curEmitentsSection.Name, curIdea.Name);
            }
            else
            {
                saveDir = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.MyDocuments), sched.Dir.ValueString);
            }


            // create directory is not exists
            if (!Directory.Exists(saveDir))
            {
                Directory.CreateDirectory(saveDir);
            }

            // filename to save
            saveName = Path.Combine(saveDir, curIdea.Name + "." + sched.OutputFormat.ValueString);

            // filename exlude datetime
            if (!sched.DateTimeSave.ValueBool)
            {
                // filename include datetime
                saveName = Path.Combine(saveDir, curIdea.Name + "." + sched.From.ValueString + "-" + sched.To.ValueString + "." + sched.OutputFormat.ValueString);
            }

            this.DoDownload(saveName, sched.ToTelradexUrl(Warehouse[curIdea].ID, curIdea.ID, from, to));
        }
    }
}
