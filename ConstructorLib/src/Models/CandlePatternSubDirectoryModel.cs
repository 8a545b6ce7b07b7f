/*
 * A bindable tree node: a category name, child nodes of the same type, and the patterns filed
 * under it. Both collections are created on first read, so callers can add to them without null
 * checks. Replacing a whole collection through its setter raises a change notice, while adding or
 * removing items is reported by the collection itself.
 */
using ConstructorLib.Config;
using System;
using System.Collections.ObjectModel;
using System.Runtime.Serialization;

namespace ConstructorLib.Models
{
    [Serializable]
    public class CandlePatternSubDirectoryModel : BelbeNor.ViewModelBase, ISerializable
    {
        private string _nameCategory;
        public string NameCategory
        {
            get
            {
                return _nameCategory;
            }
            set
            {
                if (_nameCategory != value)
                {
                    _nameCategory = value;
                    RaisePropertyChanged("NameCategory");
                }
            }
        }


        private ObservableCollection<CandlePatternSubDirectoryModel> _subCategory;
        public ObservableCollection<CandlePatternSubDirectoryModel> SubCategory
        {
            get
            {
                // The getter never returns null; the first read stores a new empty collection
                // without raising a notice, since only the setter raises one.
                return _subCategory ?? (_subCategory= new ObservableCollection<CandlePatternSubDirectoryModel>());
            }
            set
            {
                // Reference comparison: assigning the same collection instance again does nothing.
                if (_subCategory != value)
                {
                    _subCategory = value;
                    RaisePropertyChanged("SubCategory");
                }
            }
        }

        private ObservableCollection<CandlePatternModel> _patterns;
        public ObservableCollection<CandlePatternModel> Patterns
        {
            get
            {
                return _patterns ?? (_patterns = new ObservableCollection<CandlePatternModel>());
            }
            set
            {
                if (_patterns != value)
                {
                    _patterns = value;
                    RaisePropertyChanged("Patterns");
                }
            }
        }

        public CandlePatternSubDirectoryModel()
        {
        }

        public CandlePatternSubDirectoryModel(SerializationInfo info, StreamingContext context)
        {
        }
        public void GetObjectData(SerializationInfo info, StreamingContext context)
        {
        }
    }
}
