using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.IO;
using System.Linq;
using System.Net;
using System.Windows;
using System.Windows.Documents;
using System.Windows.Media;
using Ionic.Zip;
using TerminalZenravo.Model;

namespace TerminalZenravo.View.Update
{
    /// <summary>
    /// Логика взаимодействия для UpdateWin.xaml
    /// </summary>
    public partial class UpdateWin
    {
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
            web.DownloadFileAsync(new Uri(url), Environment.CurrentDirectory + @"\Update_"+_lastVerstionUpdate+"_.7zip");
        }

        /// <summary>
        /// Распаковывает обновление
        /// </summary>
        private void UnZipUpdate()
        {
            string[] arrPathDir = Directory.GetDirectories(Environment.CurrentDirectory);
            foreach (string strPath in arrPathDir)
            {
                if (strPath == Environment.CurrentDirectory + @"\Update")
                {
                    Directory.Delete(strPath, true);
                    break;
                }
            }
            
            Directory.CreateDirectory(Environment.CurrentDirectory + @"\Update");
            using (ZipFile zip = ZipFile.Read(Environment.CurrentDirectory + @"\Update_" + _lastVerstionUpdate + "_.7zip"))
            {
                foreach (ZipEntry e in zip)
                {
                    e.Extract(Environment.CurrentDirectory + @"\Update", ExtractExistingFileAction.OverwriteSilently);
                }
            }

            if (CheckDirectory())
            {
                //записывает скрипт
                Decompress(new FileInfo(Environment.CurrentDirectory + @"\Update_" + _lastVerstionUpdate + "_.7zip"));
            }
        }

        /// <summary>
        /// Разархивация файла
        /// </summary>
        /// <param name="fi">Файл</param>
        public static void Decompress(FileInfo fi)
        {
            using (ZipFile _zip = ZipFile.Read(fi.FullName))
            {
                if (!_zip.Entries.Any(z => z.FileName == "Script/LUA_Script.cs"))
                {
                    return;
                }
                ZipEntry _entry = _zip["Script/LUA_Script.cs"];
                string zipToUnpack = Environment.CurrentDirectory + @"//Update";
                _entry.Extract(zipToUnpack + @"//LUA", ExtractExistingFileAction.OverwriteSilently);
            }
            string[] arrPathDir = Directory.GetDirectories(Environment.CurrentDirectory + @"//Update");
            foreach (string strPath in arrPathDir)
            {
                if (strPath == @".\Update\LUA")
                {
                    Directory.Delete(strPath, true);
                    break;
                }
            }
        }

        /// <summary>
        /// Проверяет не пустые ли папки с обновлением
        /// </summary>
        /// <returns>True- хотя бы одна папка не пустая</returns>
        private bool CheckDirectory()
        {
            string[] arrPathDir = Directory.GetDirectories(Environment.CurrentDirectory + @"\Update");
            List<FileInfo> listFile = new List<FileInfo>();

            foreach (string strPath in arrPathDir)
            {
                string[] arrPathFile = Directory.GetFiles(strPath);

                foreach (string s in arrPathFile)
                {
                    FileInfo fileInfo = new FileInfo(s);
                    if (fileInfo.Name == "LUA_Script.cs")
                    {
                        continue;
                    }
                    listFile.Add(fileInfo);
                }
            }

            return listFile.Count > 0;
        }

        /// <summary>
        /// Информирует когда файл был загружен
        /// </summary>
        private void web_DownloadFileCompleted(object sender, AsyncCompletedEventArgs e)
        {
            if (e.Error != null)
            {
                MessageBox.Show(e.Error.Message, "Сообщение", MessageBoxButton.OK);
                BtnLoadUpdate.IsEnabled = true;
                return;
            }

            MessageBox.Show("Обновление успешно загружено", "Сообщение", MessageBoxButton.OK);

            UnZipUpdate();

            Close();
        }

        /// <summary>
        /// Информирует о загрузке файла
        /// </summary>
        private void web_DownloadProgressChanged(object sender, DownloadProgressChangedEventArgs e)
        {
            PgbLoadFile.Value = e.ProgressPercentage;
        }
    }
}
