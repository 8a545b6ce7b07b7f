/*
 * A bindable record holding a pattern name and a condition string. Each setter raises a change
 * notice only when the new string differs from the stored one, so views bound to these properties
 * refresh without redundant events.
 */
using System;
using System.Runtime.Serialization;
using ConstructorLib.Config;

namespace ConstructorLib.Models
{
    [Serializable]
    public class CandlePatternModel : BelbeNor.ViewModelBase, ISerializable
    {
        private string _namePattern;
        public string NamePattern
        {
            get
            {
                return _namePattern;
            }
            set
            {
                // String equality compares text, so assigning equal text raises no notice.
                if (_namePattern != value)
                {
                    _namePattern = value;
                    RaisePropertyChanged("NamePattern");
                }
            }
        }

        private string _condtion;
        public string Condtion
        {
            get
            {
                return _condtion;
            }
            set
            {
                if (_condtion != value)
                {
                    _condtion = value;
                    // Bindings listen for this exact name, spelled as the property is, so the two
                    // must change together.
                    RaisePropertyChanged("Condtion");
                }
            }
        }

        public CandlePatternModel()
        {
        }

        public CandlePatternModel(SerializationInfo info, StreamingContext context)
        {
        }
        public void GetObjectData(SerializationInfo info, StreamingContext context)
        {
        }
    }
}
