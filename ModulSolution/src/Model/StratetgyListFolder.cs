using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Xml.Serialization;
using BelbeNor;

namespace ModulSolution.Model
{
    /// <summary>
    /// Папка дерева стратегий: вложенные папки и стратегии папки
    /// </summary>
    public class StratetgyListFolder : ViewModelBase
    {
        private string _nameFolder;
        private int _stratetgyCount;

        /// <summary>
        /// Имя папки; Name, Title и Text - то же имя (в файл списка не пишутся, как и Folders)
        /// </summary>
        public string NameFolder
        {
            get { return _nameFolder; }
            set { _nameFolder = value; OnPropertyChanged(); }
        }

        [XmlIgnore]
        public string Name
        {
            get { return NameFolder; }
            set { NameFolder = value; }
        }

        [XmlIgnore]
        public string Title
        {
            get { return NameFolder; }
            set { NameFolder = value; }
        }

        [XmlIgnore]
        public string Text
        {
            get { return NameFolder; }
            set { NameFolder = value; }
        }

        public int IndexFolder { get; set; }

        public string Path { get; set; }

        public bool IsExpanded { get; set; }

        public bool IsScanerEts { get; set; }

        /// <summary>
        /// Стратегия, которую представляет папка
        /// </summary>
        public StratetgyItem Stratetgy { get; set; }

        /// <summary>
        /// Стратегии папки в дереве стратегий
        /// </summary>
        public ObservableCollection<StratetgyItem> StratetgyItems { get; set; } = new ObservableCollection<StratetgyItem>();

        public int StratetgyCount
        {
            get { return _stratetgyCount; }
            set { _stratetgyCount = value; OnPropertyChanged(); }
        }

        /// <summary>
        /// Стратегии папки с кодами их роботов (DataRobots.SetRobotStratetgies)
        /// </summary>
        public List<StratetgyItem> StratetgyList { get; set; } = new List<StratetgyItem>();

        /// <summary>
        /// Вложенные папки
        /// </summary>
        public ObservableCollection<StratetgyListFolder> ListStratetgy { get; set; } = new ObservableCollection<StratetgyListFolder>();

        [XmlIgnore]
        public ObservableCollection<StratetgyListFolder> Folders
        {
            get { return ListStratetgy; }
            set { ListStratetgy = value; }
        }

        /// <summary>
        /// Добавить вложенную папку стратегии
        /// </summary>
        public void AddStratetgy(StratetgyListFolder folder)
        {
            ListStratetgy.Add(folder);
            if (folder.Stratetgy != null)
            {
                StratetgyItems.Add(folder.Stratetgy);
                StratetgyCount = StratetgyItems.Count;
            }
        }
    }

    public static class StratetgyListFolderExtension
    {
        /// <summary>
        /// Первая стратегия папок (с вложенными папками), null - если стратегий нет
        /// </summary>
        public static StratetgyItem ToStratetgyItem(this IEnumerable<StratetgyListFolder> folders)
        {
            foreach (var folder in folders)
            {
                var item = folder.StratetgyList.FirstOrDefault() ?? folder.StratetgyItems.FirstOrDefault()
                           ?? folder.ListStratetgy.ToStratetgyItem();
                if (item != null)
                    return item;
            }
            return null;
        }
    }
}
