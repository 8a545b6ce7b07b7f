using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.IO;
using System.Linq;
using ModulSolution.Logic;
using ModulSolution.Model;
using DralaTec;
using DralaTec.Model;

namespace ModulSolution.Robots
{
    public class CreateBaseRobots
    {
        private StratetgyItem _stratetgyItem; //Стратегия
        private List<string> _nameFileStratetgy; //Лист наименований файлов

        /// <summary>
        /// Инициализация главного класса
        /// </summary>
        /// <param name="pathSave">Путь для сохранения роботов</param>
        /// <param name="stratetgyFolderList">Список стратегий</param>
        /// <param name="robots">Лист роботов</param>
        /// <param name="scaners">Лист сканеров</param>
        /// <param name="_logic">Список созданных скриптов</param>
        public CreateBaseRobots(string pathSave, ObservableCollection<StratetgyListFolder> stratetgyFolderList,
           ObservableCollection<RobotsItem> robots, ObservableCollection<RobotsItem> scaners,
           LogicModuls _logic)
        {
            // Инициализация списка стратегий
            _stratetgyItem = stratetgyFolderList.ToStratetgyItem();

            // Подключаем загруженные из файла стратегии
            CreateNameStratetgy(pathSave);

            // Устанавливаем путь для сохранения
            foreach (var robot in robots)
            {
                // Every robot gets the same "Robots" subfolder of pathSave; the scaners collection
                // and _logic are never used here.
                robot.Robot.SetPath(pathSave + "\\Robots");
            }
        }

        private void CreateNameStratetgy(string path)
        {
            // The path is read as the folder holding the strategy task files, the same pathSave
            // used for the robots.
            var directory = new DirectoryInfo(path);

            // Only file names matching the pattern are listed, and subfolders are not searched; a
            // missing folder makes GetFiles throw DirectoryNotFoundException.
            var files = directory.GetFiles("задача_*.txt");

            //получаем все файлы стратегий
            _nameFileStratetgy = files.Select(item => item.Name).ToList();
        }
    }
}
