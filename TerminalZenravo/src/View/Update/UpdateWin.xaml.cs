/*
 * Window that lists the notes of every update, colored by rating, and on request downloads and
 * unpacks one update. LoadUpdate fills the rich text box and keeps the link and version of the
 * final list entry, so the list order decides what is fetched. The button starts an asynchronous
 * WebClient download to a path from UpdateLogic. Progress moves the bar, and completion either
 * shows the error and enables the button again, or unzips the archive and closes the window.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.IO;
using System.Linq;
using System.Net;
using System.Windows;
using System.Windows.Documents;
using System.Windows.Media;
using TerminalZenravo.Logik;
using TerminalZenravo.Model;

namespace TerminalZenravo.View.Update
{
    /// <summary>
    /// Логика взаимодействия для UpdateWin.xaml
    /// </summary>
    public partial class UpdateWin
    {
        /// <summary>
        /// Both fields are overwritten on every loop pass in LoadUpdate, so they end up holding the
        /// last entry's link and version.
        /// </summary>
        private string url;
        private string _lastVerstionUpdate;

        public UpdateWin(List<UpdateInfoModel> updateInfo)
        {
            InitializeComponent();
            LoadUpdate(updateInfo);
        }

        /// <summary>
        /// Загружает информацию об обновлении и отображает её в интерфейси
        /// </summary>
        /// <param name="updateInfo">Список всех обновлений</param>
        private void LoadUpdate(List<UpdateInfoModel> updateInfo)
        {
            foreach (UpdateInfoModel info in updateInfo)
            {
                var paragraph = new Paragraph(new Run(info.Description));
                paragraph.FontSize = 16;
                // Only the two listed rating strings get a color; any other rating keeps the
                // default foreground.
                switch (info.Rating)
                {
                    case "Важно":
                        paragraph.Foreground = Brushes.Indigo;
                        break;
                    case "Критично":
                        paragraph.Foreground = Brushes.DarkRed;
                        break;
                }

                RcbxUpdateInfo.Document.Blocks.Add(paragraph);

                url = info.Reference;
                _lastVerstionUpdate = info.Verson;
            }
        }

        private void BtnLoadUpdate_OnClick(object sender, RoutedEventArgs e)
        {
            // Disabled at once so a second click cannot start another download; it comes back only
            // when the download fails.
            BtnLoadUpdate.IsEnabled = false;
            StartDownload(url);
        }

        /// <summary>
        /// Загружает обновление по ссылке
        /// </summary>
        /// <param name="url">Ссылка на файл</param>
        private void StartDownload(string url)
        {
            WebClient web = new WebClient();
            web.DownloadProgressChanged += web_DownloadProgressChanged;
            web.DownloadFileCompleted += web_DownloadFileCompleted;
            // With an empty update list, url stays null and the Uri constructor throws. The same
            // version string names both the downloaded file and the archive unzipped later.
            web.DownloadFileAsync(new Uri(url), UpdateLogic.GetPathUpdateFile(Environment.CurrentDirectory, _lastVerstionUpdate));
        }

        /// <summary>
        /// Информирует когда файл был загружен
        /// </summary>
        private void web_DownloadFileCompleted(object sender, AsyncCompletedEventArgs e)
        {
            // On failure the error text is shown and the window stays open for another try.
            if (e.Error != null)
            {
                MessageBox.Show(e.Error.Message, "Сообщение", MessageBoxButton.OK);
                BtnLoadUpdate.IsEnabled = true;
                return;
            }

            MessageBox.Show("Обновление успешно загружено", "Сообщение", MessageBoxButton.OK);

            // Unpacking starts only after the user closes the modal success message, and uses the
            // same directory and version as the download path.
            UpdateLogic.UnZipUpdate(Environment.CurrentDirectory, _lastVerstionUpdate);

            Close();
        }

        /// <summary>
        /// Информирует о загрузке файла
        /// </summary>
        private void web_DownloadProgressChanged(object sender, DownloadProgressChangedEventArgs e)
        {
            // The percentage WebClient reports is copied straight into the bar's value.
            PgbLoadFile.Value = e.ProgressPercentage;
        }
    }
}
