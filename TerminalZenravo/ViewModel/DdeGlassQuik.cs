using System;
using System.Collections.ObjectModel;
using System.Linq;
using Adapter;
using BelbeNor.Table;

namespace TerminalZenravo.ViewModel.Converter
{
    /// <summary>
    /// Стаканы DDE QUIK из настроек QUIK программы
    /// </summary>
    public class DdeGlassQuik
    {
        /// <summary>
        /// Стаканы настроек (в них же добавляет автогенерация); true - по этим терминалам строит стаканы автогенерация
        /// </summary>
        public ObservableCollection<DdeGlass> GetListDdeGlasses(AllTerminals allTerminals, bool isGeneration)
        {
            if (isGeneration)
                TwcInfo.Terminals = allTerminals;
            return TwcInfo.GetGlasses(allTerminals);
        }
    }

    /// <summary>
    /// Автогенерация стаканов DDE по инструментам терминалов
    /// </summary>
    public static class TwcInfo
    {
        public static AllTerminals Terminals { get; set; }

        /// <summary>
        /// Номер торговой сессии - дата торгов
        /// </summary>
        public static string GetSeance()
        {
            return DateTime.Today.ToString("yyyyMMdd");
        }

        internal static ObservableCollection<DdeGlass> GetGlasses(AllTerminals allTerminals)
        {
            var quik = allTerminals.MainSettings.TerminalSettng.QuikSetting;
            return quik.DdeGalssCol ?? (quik.DdeGalssCol = new ObservableCollection<DdeGlass>());
        }

        /// <summary>
        /// Стакан (тема "код_сессия") каждому инструменту терминалов: true - список заново, false - только новым
        /// </summary>
        public static void GenerationDdeGlasses(bool all, int seance)
        {
            var glasses = GetGlasses(Terminals);
            if (all)
                glasses.Clear();
            foreach (var sec in Terminals.CurrentList.Where(s => !glasses.Any(g => g.ClassCode == s.ClassCode && g.Seccode == s.Seccode)))
                glasses.Add(new DdeGlass { ClassCode = sec.ClassCode, Seccode = sec.Seccode, Topic = sec.Seccode + "_" + seance });
        }
    }
}
