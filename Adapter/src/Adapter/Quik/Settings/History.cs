/*
 * Loads and saves the Quik connection list as a serialized file at the given path, and reads DDE
 * glass entries from the same path plus ".glass". Load replaces StaticAdapter.Settings.Quik with
 * what the file holds, and Save wraps that same collection in QuikItems and writes it back. A
 * missing file gives an empty collection. If a file fails to load, it is renamed with a ".bak"
 * suffix, replacing any older backup, and an empty collection is returned.
 */
using StorageSys.Native;
using System.Collections.ObjectModel;
using System.IO;
using System.Collections.Generic;
using Adapter.Model;
using BelbeNor.Table;

namespace Adapter.Quik.Settings
{
    internal class History
    {
        private readonly object _data;
        private readonly object _path;
        
        public History(Data dataProvider, string path)
        {
            _data = dataProvider;
            _path = path;
        }

        public void Load()
        {
            StaticAdapter.Settings.Quik = GetQuikSettings();
        }

        private ObservableCollection<QuikItem> GetQuikSettings()
        {
            try
            {
                var s = File.Exists((string)_path)
                    ? Files.Serializer.Load<QuikItems>((string)_path)
                    : null;
                return null == s ? new ObservableCollection<QuikItem>() : s.List;
            }
            catch
            {
                // The old backup is removed first because File.Move throws when the target name
                // already exists.
                if (File.Exists((string)_path + ".bak"))
                    File.Delete((string)_path + ".bak");

                File.Move((string)_path, (string)_path + ".bak");
            }

            return new ObservableCollection<QuikItem>();
        }
        
        public ObservableCollection<DdeGlass> GetDdeGlass()
        {
            try
            {
                var s = File.Exists((string)_path + ".glass")
                    ? Files.Serializer.Load<List<DdeGlass>>((string)_path + ".glass")
                    : null;
                // The loaded List is copied into a new ObservableCollection rather than returned
                // as is.
                return null == s ? new ObservableCollection<DdeGlass>() : new ObservableCollection<DdeGlass>(s);
            }
            catch
            {
                if (File.Exists((string)_path + ".glass.bak"))
                    File.Delete((string)_path + ".glass.bak");

                File.Move((string)_path + ".glass", (string)_path + ".glass.bak");
            }

            return new ObservableCollection<DdeGlass>();
        }

        public void Save()
        {
            SetQuikSettings(new QuikItems { List = StaticAdapter.Settings.Quik });
        }

        private void SetQuikSettings(QuikItems quikItems)
        {
            Files.Serializer.Save((string)_path, quikItems);
        }

        private void SetDdeGlass(IEnumerable<DdeGlass> ddeGlassList)
        {
            Files.Serializer.Save((string)_path + ".glass", ddeGlassList);
        }
    }
}
