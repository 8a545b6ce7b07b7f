using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.IO;
using System.Xml.Serialization;
using DralaTec.Model;
using StringLookup;

namespace RobotStorage
{
    #region метод для старого метода Strategy

    /// <summary>
    /// Static store that reads and writes a list of BaseRobotModel as XML under basePath; both
    /// public methods serve only a caller whose key equals ComparisonValue.
    /// </summary>
    internal class RobotListStore
    {
        public static object ComparisonValue;

        static RobotListStore()
        {
            ComparisonValue = ResourceStrings.pZ0Ujplrmx(11982);
        }

        /// <summary>
        ///     Загрузка системы
        /// </summary>
        /// <param name="source">Ключ вызывающей стороны</param>
        /// <param name="basePath">Базовая папка</param>
        /// <param name="fileName">Имя файла</param>
        /// <returns>Коллекция роботов или null</returns>
        public static object LoadRobots(object source, object basePath, object fileName)
        {
            string _pathFolder = (string)basePath + ResourceStrings.pZ0Ujplrmx(11916);
            if (!Directory.Exists(_pathFolder))
            {
                new DirectoryInfo(_pathFolder).Create();
            }

            string _systemFolder = (string)basePath + ResourceStrings.pZ0Ujplrmx(11934);
            if (!Directory.Exists(_systemFolder))
            {
                new DirectoryInfo(_systemFolder).Create();
            }

            // Folders are created before the key check, so a caller with the wrong key still gets
            // them made; it then gets null, unlike the empty collection returned on a missing file.
            if ((string)source != (string)ComparisonValue)
            {
                return null;
            }

            try
            {
                if (File.Exists(_systemFolder + (string)fileName))
                {
                    var xmlSerial = new XmlSerializer(typeof(List<BaseRobotModel>));
                    using (var fileReading = new StreamReader(_systemFolder + (string)fileName))
                    {
                        var _repro = new List<BaseRobotModel>();
                        _repro = (List<BaseRobotModel>) xmlSerial.Deserialize(fileReading);
                        var templ = new ObservableCollection<BaseRobotModel>();
                        for (var i = 0; i < _repro.Count; i++)
                        {
                            // Every loaded robot gets a fresh Guid, so ids stored in the file are
                            // never kept and loading the same file twice yields different ids.
                            _repro[ i ].GuidRobotItem = System.Guid.NewGuid();
                            templ.Add(_repro[ i ]);
                        }

                        return templ;
                    }
                }

                return new ObservableCollection<BaseRobotModel>();
            }
            catch (System.Exception)
            {
                throw;
            }
        }

        /// <summary>
        ///     Функция Сохранения в XML файл
        /// </summary>
        /// <param name="source">Ключ вызывающей стороны</param>
        /// <param name="selectedMethod">Сохраняемый список</param>
        /// <param name="basePath">Базовая папка</param>
        /// <param name="fileName">Имя файла</param>
        public static void SaveRobots(object source, object selectedMethod, object basePath, object fileName)
        {
            string _pathFolder = (string)basePath + ResourceStrings.pZ0Ujplrmx(11916);
            if (!Directory.Exists(_pathFolder))
            {
                new DirectoryInfo(_pathFolder).Create();
            }

            string _systemFolder = (string)basePath + ResourceStrings.pZ0Ujplrmx(11934);
            if (!Directory.Exists(_systemFolder))
            {
                new DirectoryInfo(_systemFolder).Create();
            }

            if ((string)source != (string)ComparisonValue)
            {
                return;
            }

            try
            {
                // selectedMethod must be a List<BaseRobotModel> at run time; any other type makes
                // Serialize throw, and the failure is shown below.
                var xmlSerial = new XmlSerializer(typeof(List<BaseRobotModel>));
                // StreamWriter overwrites any existing file with the same name.
                var sw = new StreamWriter(_systemFolder + (string)fileName);
                using (sw)
                {
                    xmlSerial.Serialize(sw, selectedMethod);
                }
            }
            catch (System.Exception ex)
            {
                // Shown rather than thrown: the window's handlers and the module's save at exit
                // do not catch it.
                ShowSaveError(ex);
            }
        }

        /// <summary>
        ///     Сообщение об ошибке сохранения
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        private static void ShowSaveError(System.Exception ex)
        {
            System.Windows.MessageBox.Show("Не удается сохранить роботов: " + ex.Message);
        }
#endregion метод для старого метода Strategy
    }
}
