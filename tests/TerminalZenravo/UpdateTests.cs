using System;
using System.IO;
using System.Net;
using Ionic.Zip;
using LocalServers;
using TerminalZenravo.Logik;
using Xunit;

namespace Tests.TerminalZenravoTests
{
    /// <summary>
    /// Serialized with the other tests that change the shared settings and server URLs.
    /// </summary>
    [Collection("LicenseServer")]
    public class UpdateTests : IDisposable
    {
        private readonly string _dir = Directory.CreateDirectory(Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString())).FullName;

        public void Dispose()
        {
            // Clears the URL so later tests do not reach a server that has already been disposed.
            TerminalZenravo.Properties.Settings.Default.UpdateServerUrl = "";
            Directory.Delete(_dir, true);
        }

        [Fact]
        public void UpdateFromTheSettingsAddressIsDownloadedAndUnpacked()
        {
            using (var server = new UpdateServer())
            {
                var file = new MemoryStream();
                using (var zip = new ZipFile())
                {
                    zip.AddEntry("Bin/TerminalZenravo.exe", "2.0");
                    // Entries under "Script" must end up in Update/LUA/Script after unpacking.
                    zip.AddEntry("Script/LUA_Script.cs", "lua");
                    zip.Save(file);
                }
                // The archive is built in memory and served at the path named in DownloadUrl.
                server.Files["/files/u.zip"] = file.ToArray();
                server.Versions.Add(new { CurrentVersion = "2.0", UpdatingTime = new DateTime(2024, 5, 1), ReleaseType = "Основные обновления", DownloadUrl = server.Url + "/files/u.zip", Updating = "Исправления" });
                TerminalZenravo.Properties.Settings.Default.UpdateServerUrl = server.Url;
                TerminalZenravo.Properties.Settings.Default.VersionMajorAssembly = 2;

                // главное окно при запуске отдает адрес из настроек клиенту; меню "Обновление" - UpdateWin:
                // загрузка файла версии и распаковка в папку Update
                TerminalZenravo.Properties.Settings.Default.SetServerUrls();
                var update = Assert.Single(UpdateLogic.GetAvalibleUpdate(UpdateLogic.GetUpdate(), false));
                // This stale file must be gone after unpacking.
                File.WriteAllText(Path.Combine(Directory.CreateDirectory(Path.Combine(_dir, "Update")).FullName, "old.txt"), "1.0");
                // UnZipUpdate finds the archive from the same folder and version given to
                // GetPathUpdateFile.
                new WebClient().DownloadFile(update.Reference, UpdateLogic.GetPathUpdateFile(_dir, update.Verson));
                UpdateLogic.UnZipUpdate(_dir, update.Verson);

                Assert.Equal("2.0", File.ReadAllText(Path.Combine(_dir, "Update", "Bin", "TerminalZenravo.exe")));
                Assert.Equal("lua", File.ReadAllText(Path.Combine(_dir, "Update", "LUA", "Script", "LUA_Script.cs")));
                Assert.False(File.Exists(Path.Combine(_dir, "Update", "old.txt")));
            }
        }
    }
}
