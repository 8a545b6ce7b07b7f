/*
 * Holds one update release: an id, release time, release type, download address, version text and
 * an updating string, each behind a pass-through property.
 */
using System;
using Newtonsoft.Json;
using System.Management;

namespace cynolor.Controls.sourse
{
    public partial class Version
    {
        private int id;
        private DateTime updatingTime;
        private string releaseType;
        private string downloadUrl;
        private string currentVersion;
        private string updating;

        /// <summary>
        /// Leaves every field at its default: Id is 0, the strings are null and UpdatingTime is
        /// DateTime.MinValue.
        /// </summary>
        public Version()
        {
        }

        public Version(int id, DateTime updatingTime, string releaseType, string downloadUrl, string version, string updating)
        {
            this.Id = id;
            this.UpdatingTime = updatingTime;
            this.ReleaseType = releaseType;
            this.DownloadUrl = downloadUrl;
            // The version argument is stored in CurrentVersion.
            this.CurrentVersion = version;
            this.Updating = updating;
        }

        public int Id { get => id; set => id = value; }
        public DateTime UpdatingTime { get => updatingTime; set => updatingTime = value; }
        public string ReleaseType { get => releaseType; set => releaseType = value; }
        public string DownloadUrl { get => downloadUrl; set => downloadUrl = value; }
        public string CurrentVersion { get => currentVersion; set => currentVersion = value; }
        public string Updating { get => updating; set => updating = value; }
    }
}
