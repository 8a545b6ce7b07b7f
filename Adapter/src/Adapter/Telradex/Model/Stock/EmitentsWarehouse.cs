using System;
using System.Collections.ObjectModel;
using System.Linq;
using System.Text.RegularExpressions;
using System.Xml.Serialization;

namespace Adapter.Telradex.Model.Stock
{
    /// <summary>
    /// Все разделы (рынки) с их эмитентами; поиск эмитента по ID и раздела по эмитенту
    /// </summary>
    [Serializable]
    public class EmitentsWarehouse
    {
        [XmlElement("Section", Namespace = "ets:datascrapper:1.0")]
        public ObservableCollection<EmitentsSection> Sections { get; set; } = new ObservableCollection<EmitentsSection>();

        /// <summary>
        /// Throws InvalidOperationException when no emitent has this ID. If IDs repeat, the item in
        /// the earliest section wins.
        /// </summary>
        public EmitentsItem this[int id] => Sections.SelectMany(s => s.Items).First(i => i.ID == id);

        /// <summary>
        /// Finds the section through Items.Contains and throws if no section holds the item.
        /// </summary>
        public EmitentsSection this[EmitentsItem item] => Sections.First(s => s.Items.Contains(item));

        /// <summary>
        /// Разбор страницы экспорта: рынки из списка market, эмитенты из массивов скрипта страницы
        /// (aEmitentIds, aEmitentNames, aEmitentMarkets)
        /// </summary>
        public static EmitentsWarehouse Parse(string html)
        {
            var warehouse = new EmitentsWarehouse();
            // The lazy body stops at the first closing select. Without a market select, Groups[1]
            // is empty and no sections are added.
            var market = Regex.Match(html, "<select[^>]*id=\"?market\"?[^>]*>(.*?)</select>", RegexOptions.Singleline | RegexOptions.IgnoreCase);
            // Only options with a numeric value become sections. The trimmed text up to the next
            // tag becomes the name.
            foreach (Match option in Regex.Matches(market.Groups[1].Value, "<option[^>]*value=\"?(\\d+)\"?[^>]*>([^<]*)", RegexOptions.IgnoreCase))
            {
                warehouse.Sections.Add(new EmitentsSection
                {
                    ID = int.Parse(option.Groups[1].Value),
                    Name = option.Groups[2].Value.Trim(),
                    Items = new ObservableCollection<EmitentsItem>()
                });
            }

            var ids = ScriptArray(html, "aEmitentIds");
            var names = ScriptArray(html, "aEmitentNames");
            var markets = ScriptArray(html, "aEmitentMarkets");
            // The three arrays are paired by index, and extra entries in the longer ones are
            // dropped.
            for (int i = 0; i < ids.Length && i < names.Length && i < markets.Length; i++)
            {
                // Compared as text, so the market value must match the decimal form of the section
                // ID exactly.
                var section = warehouse.Sections.FirstOrDefault(s => s.ID.ToString() == markets[i]);
                // Emitents of unknown markets are skipped. int.Parse throws on a non-numeric ID.
                section?.Items.Add(new EmitentsItem { ID = int.Parse(ids[i]), Name = names[i] });
            }
            return warehouse;
        }

        private static string[] ScriptArray(string html, string name)
        {
            // Accepts both the new Array(...) form and the [...] form. The lazy body ends at the
            // first ] or ), so a value containing either cuts the array short.
            var array = Regex.Match(html, name + "\\s*=\\s*(?:new Array\\s*\\(|\\[)(.*?)[\\])]", RegexOptions.Singleline);
            if (!array.Success) return new string[0];
            // Each token is single-quoted, double-quoted or bare, and quotes are stripped. For
            // example, 'SBER', "A,B", 12 gives SBER, A,B and 12.
            return Regex.Matches(array.Groups[1].Value, "'([^']*)'|\"([^\"]*)\"|([^,\\s]+)").Cast<Match>()
                .Select(m => m.Groups[1].Success ? m.Groups[1].Value : m.Groups[2].Success ? m.Groups[2].Value : m.Groups[3].Value)
                .ToArray();
        }
    }
}
