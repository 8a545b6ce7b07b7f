using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using ModulSolution.Model;

namespace TerminalZenravo.Logik
{
    /// <summary>
    /// Модули терминала: классы IPlugin в сборках папки модулей (Moduls рядом с программой)
    /// </summary>
    public static class PluginLoader
    {
        public const string ModulsFolder = "Moduls";

        /// <summary>
        /// Классы IPlugin сборок папки
        /// </summary>
        public static List<Type> FindPlugins(string dir)
        {
            var types = new List<Type>();
            if (!Directory.Exists(dir))
                return types;
            foreach (var file in Directory.GetFiles(dir, "*.dll"))
            {
                Type[] all;
                try
                {
                    all = Assembly.LoadFrom(file).GetTypes();
                }
                catch (ReflectionTypeLoadException e)
                {
                    all = e.Types;
                }
                types.AddRange(all.Where(t => t != null && t.IsClass && !t.IsAbstract && typeof(IPlugin).IsAssignableFrom(t)));
            }
            return types;
        }

        /// <summary>
        /// Папка, где модуль хранит свои данные: папка его сборки в папке модулей
        /// </summary>
        public static string GetPathSave(Type type, string dir)
        {
            return Path.Combine(dir, type.Assembly.GetName().Name);
        }

        /// <summary>
        /// Модуль, сборка которого обращается к программе, получает главное окно; другой - логику
        /// пользовательских модулей
        /// </summary>
        public static object GetContainer(Type type, object mainWindow, object userModulLogic)
        {
            var host = typeof(PluginLoader).Assembly.GetName().Name;
            return type.Assembly.GetReferencedAssemblies().Any(a => a.Name == host) ? mainWindow : userModulLogic;
        }

        /// <summary>
        /// Создает модули, задает им PathSave и запускает их (Execute)
        /// </summary>
        public static List<IPlugin> Start(IEnumerable<Type> types, string dir, object mainWindow, object userModulLogic)
        {
            var plugins = new List<IPlugin>();
            foreach (var type in types)
            {
                var plugin = (IPlugin)Activator.CreateInstance(type);
                plugin.PathSave = Directory.CreateDirectory(GetPathSave(type, dir)).FullName;
                plugin.Execute(GetContainer(type, mainWindow, userModulLogic));
                plugins.Add(plugin);
            }
            return plugins;
        }

        /// <summary>
        /// При выходе: каждый модуль сохраняется и освобождает ресурсы
        /// </summary>
        public static void Close(IEnumerable<IPlugin> plugins)
        {
            foreach (var plugin in plugins)
            {
                plugin.Save();
                plugin.Dispose();
            }
        }
    }
}
