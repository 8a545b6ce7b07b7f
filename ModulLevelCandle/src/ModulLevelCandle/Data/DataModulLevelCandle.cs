/*
 * Holds the pattern list that views bind to, and notifies listeners through INotifyPropertyChanged
 * when the whole list is replaced.
 */
using System.ComponentModel;
using ModulSolution;
using DralaTec.Model;
using ModulLevelCandle.Models;
using System.Collections.ObjectModel;

namespace ModulLevelCandle.Data
{
    public class DataModulLevelCandle : INotifyPropertyChanged
    {
        private ObservableCollection<PatternModel> patternModelsList;

        public ObservableCollection<PatternModel> PatternModelsList
        {
            // Creates an empty collection on first read, so the getter never returns null; this
            // lazy creation raises no change event.
            get => patternModelsList ?? (patternModelsList = new ObservableCollection<PatternModel>());
            set
            {
                // Reference comparison: assigning the same collection raises nothing. Edits inside
                // the list surface through the collection's own CollectionChanged, not this event.
                if (patternModelsList != value)
                {
                    patternModelsList = value;
                    RaisePropertyChanged(nameof(PatternModelsList));
                }
            }
        }

        public event PropertyChangedEventHandler PropertyChanged;

        protected void RaisePropertyChanged(string propertyName) => PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));

        public DataModulLevelCandle()
        {
        }
    }

}
