/*
 * Shared static hub: one pattern list plus events announcing, by pattern name, that a pattern was
 * added, removed or renamed. The Raise_ methods only fire the events and never touch the list, so
 * subscribers do any updating.
 */
using System.Collections.ObjectModel;
using ModulLevelCandle.Models;

namespace ModulLevelCandle.Data
{
    public static class StataticDataPattern
    {
        public delegate void AddPatterns(string name);

        /// <summary>
        /// Stays null until some caller assigns it.
        /// </summary>
        public static ObservableCollection<PatternModel> StaticPatternList { get; set; }

        public static event AddPatterns OnAddPatterns;

        /// <summary>
        /// With no subscribers the null-conditional call does nothing.
        /// </summary>
        public static void Raise_AddPatterns(string name) => OnAddPatterns?.Invoke(name);
        
        public delegate void RemovePatterns(string name);

        public static event RemovePatterns OnRemovePatterns;

        public static void Raise_RemovePatterns(string name) => OnRemovePatterns?.Invoke(name);

        public delegate void ChangeNamePatterns (string oldName, string newName);

        public static event ChangeNamePatterns OnChangeNamePatterns;

        /// <summary>
        /// Subscribers receive the old name first, then the new one.
        /// </summary>
        public static void Raise_ChangeNamePatterns(string oldName, string newName) => OnChangeNamePatterns?.Invoke(oldName, newName);

    }
}
