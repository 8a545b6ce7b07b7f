/*
 * Chooses which server-listed updates apply to the installed program and unpacks a downloaded
 * update archive. GetUpdate passes through the list from UpdateController, and GetAvalibleUpdate
 * reduces it to the newest entries for the installed major version. UnZipUpdate opens the archive
 * named by GetPathUpdateFile and rebuilds an "Update" folder under the program directory. After
 * that, CheckDirectory and Decompress read that fresh folder, so they depend on extraction having
 * run first.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Ionic.Zip;
using System.Net.Http;
using TerminalZenravo.Controller;
using TerminalZenravo.Model;
using System.ServiceModel.Channels;
using System.Windows;
using System.ServiceModel;

namespace TerminalZenravo.Logik
{
    public static class UpdateLogic
    {
        /// <summary>
        /// Метод - Получить доступные обновления для ПТК.
        /// </summary>
        /// <returns></returns>
        public static List<UpdateInfoModel> GetUpdate()
        {
            // The catch only rethrows with the original stack trace, so any exception from
            // UpdateController reaches the caller unchanged.
            try
            {
                return UpdateController.GetUpdate();
            }
            catch (Exception ee)
            {

                throw;
            }
                       
        }

        /// <summary>
        /// Метод - Получить актуальные обновление в соответсвии с типом лицензии.
        /// </summary>
        /// <param name="update">Список версий обновлений.</param>
        /// <returns></returns>
        public static List<UpdateInfoModel> GetAvalibleUpdate(List<UpdateInfoModel> update, bool debugUpdate)
        {
            var settingsVersion = Properties.Settings.Default;
            int versionAssembly = settingsVersion.VersionMajorAssembly;

            List<UpdateInfoModel> dataUpdate = new List<UpdateInfoModel>();

            // Major version 2 or higher maps to 2 and anything lower to 1; only the value 2 is
            // tested below.
            int vers = 0;

            //Определяем версию программы.
            vers = versionAssembly >= 2 ? 2 : 1;

            // Обновления с учетом типа программы и лицензии
            foreach (var item in update)
            {
                //Конкретно для версии 1.0 и 2.0
                //Этот блок закончет свою работу, когда 2.0 установят
                #region Блок кода для versionAssembly = 1.х.х
                if (settingsVersion.VersionMajorAssembly == 1 && item.Verson == "1.0")
                {
                    // For major version 1, all "1.0" entries collapse into one list item. The
                    // first is added, and each later, newer one copies its date, description and
                    // reference into that first object in place. Entries dated 01.03 and then
                    // 05.03 leave a single item carrying the 05.03 data.
                    if (dataUpdate.Count != 0)
                    {
                        UpdateInfoModel _tmp = dataUpdate[0];
                        if (Convert.ToDateTime(item.DateUpdate) > Convert.ToDateTime(_tmp.DateUpdate))
                        {
                            dataUpdate[0].DateUpdate = item.DateUpdate;
                            dataUpdate[0].Description = item.Description;
                            dataUpdate[0].Reference = item.Reference;
                        }
                    }
                    if (dataUpdate.Count == 0 && item.Verson == "1.0")
                    {
                        dataUpdate.Add(item);
                    }
                }
                #endregion

                //Блок работает, если версия программы 2.0
                if (item.Verson == "2.0" && vers == 2)
                {

                    // For major version 2 and above, the list keeps at most one "Основные
                    // обновления" (main) entry and one "Дополнительные обновления" (additional)
                    // entry, each the newest by DateUpdate. An entry of any other type is kept
                    // only if it arrives while the list is still empty.
                    UpdateInfoModel _updateStand = new UpdateInfoModel();
                    UpdateInfoModel _updateMain = new UpdateInfoModel();
                    int countStand = 0;
                    int contMain = 0;


                    if (dataUpdate.Count == 0)
                    {
                        dataUpdate.Add(item);

                    }
                    else
                    {
                        // Scans the current result to find the existing main and additional
                        // entries; the flags record whether each was found, and the blank
                        // placeholders stand in when it was not.
                        foreach (var _item in dataUpdate)
                        { 
                            if (_item.TypeUpdate == "Дополнительные обновления")
                            {
                                countStand = 1;
                                _updateStand = _item;
                            }
                            if (_item.TypeUpdate == "Основные обновления")
                            {
                                contMain = 1;
                                _updateMain = _item;
                            }
                        }

                        //Для основного обновления (terminaltir)
                        if (item.DateUpdate > _updateMain.DateUpdate && contMain == 1 && item.TypeUpdate == "Основные обновления")
                        {
                            // The older entry is removed and the newer one appended, so list order
                            // follows arrival, not type. The comparison is strict, so an entry
                            // with an equal date keeps the earlier one.
                            dataUpdate.Remove(_updateMain);
                            dataUpdate.Add(item);
                        }

                        if (contMain == 0 && item.TypeUpdate == "Основные обновления")
                        {
                            dataUpdate.Add(item);
                        }

                        //Если нет обновления 
                        //ставим в список обновлений вторым 
                        if (countStand == 0 && item.TypeUpdate == "Дополнительные обновления")
                        {
                            dataUpdate.Add(item);
                        }

                        //Если обновление найдено, проверяем на более новое по дате
                        if (countStand == 1)
                        {
                            // Same strict rule as for main updates: a new additional entry
                            // replaces the stored one only if its date is later.
                            if (item.DateUpdate > _updateStand.DateUpdate && item.TypeUpdate == "Дополнительные обновления")
                            {
                                dataUpdate.Remove(_updateStand);
                                dataUpdate.Add(item);
                            }
                        }

                    }


                }
            }

            return dataUpdate;
        }


        /// <summary>
        /// Файл загруженного обновления версии version в папке программы dir
        /// </summary>
        public static string GetPathUpdateFile(string dir, string version)
        {
            // Builds "Update_<version>_.7zip" in dir, for example "Update_2.1_.7zip" for version
            // "2.1"; UnZipUpdate and Decompress both open this path with Ionic ZipFile.
            return Path.Combine(dir, "Update_" + version + "_.7zip");
        }

        /// <summary>
        /// Распаковывает обновление в папку Update программы
        /// </summary>
        public static void UnZipUpdate(string dir, string version)
        {
            // Any existing Update folder is deleted recursively, so no files from an earlier
            // update remain. Only a path exactly equal to Path.Combine(dir, "Update") matches.
            string[] arrPathDir = Directory.GetDirectories(dir);
            foreach (string strPath in arrPathDir)
            {
                if (strPath == Path.Combine(dir, "Update"))
                {
                    Directory.Delete(strPath, true);
                    break;
                }
            }
            
            Directory.CreateDirectory(Path.Combine(dir, "Update"));
            using (ZipFile zip = ZipFile.Read(GetPathUpdateFile(dir, version)))
            {
                foreach (ZipEntry e in zip)
                {
                    // Every entry is extracted with its relative path, and existing files are
                    // overwritten without prompting.
                    e.Extract(Path.Combine(dir, "Update"), ExtractExistingFileAction.OverwriteSilently);
                }
            }

            // Decompress runs only when some subfolder of Update holds a file other than
            // LUA_Script.cs.
            if (CheckDirectory(dir))
            {
                //записывает скрипт
                Decompress(new FileInfo(GetPathUpdateFile(dir, version)), dir);
            }
        }

        /// <summary>
        /// Разархивация файла
        /// </summary>
        /// <param name="fi">Файл</param>
        /// <param name="dir">Папка программы</param>
        public static void Decompress(FileInfo fi, string dir)
        {
            // Reopens the same archive; without a "Script/LUA_Script.cs" entry it returns and
            // leaves the folders untouched.
            using (ZipFile _zip = ZipFile.Read(fi.FullName))
            {
                if (!_zip.Entries.Any(z => z.FileName == "Script/LUA_Script.cs"))
                {
                    return;
                }
                ZipEntry _entry = _zip["Script/LUA_Script.cs"];
                string zipToUnpack = Path.Combine(dir, "Update");
                // Extract keeps the entry's relative path, so the script lands at
                // Update/LUA/Script/LUA_Script.cs.
                _entry.Extract(Path.Combine(zipToUnpack, "LUA"), ExtractExistingFileAction.OverwriteSilently);
            }
            string[] arrPathDir = Directory.GetDirectories(Path.Combine(dir, "Update"));
            foreach (string strPath in arrPathDir)
            {
                // The match is against a relative literal, so the LUA folder is deleted only when
                // dir is "." and GetDirectories returns ".\Update\LUA".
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
        private static bool CheckDirectory(string dir)
        {
            // Counts only files directly inside first-level subfolders of Update; files at
            // Update's root or nested deeper are not counted.
            string[] arrPathDir = Directory.GetDirectories(Path.Combine(dir, "Update"));
            List<FileInfo> listFile = new List<FileInfo>();

            foreach (string strPath in arrPathDir)
            {
                string[] arrPathFile = Directory.GetFiles(strPath);

                foreach (string s in arrPathFile)
                {
                    FileInfo fileInfo = new FileInfo(s);
                    // LUA_Script.cs is skipped, so a folder holding only that script counts as
                    // empty.
                    if (fileInfo.Name == "LUA_Script.cs")
                    {
                        continue;
                    }
                    listFile.Add(fileInfo);
                }
            }

            return listFile.Count > 0;
        }
    }

}
