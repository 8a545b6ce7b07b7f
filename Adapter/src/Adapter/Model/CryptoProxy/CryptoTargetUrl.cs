/*
 * A bindable entry linking a target and its URL to an exchange name, with a flag saying whether
 * the entry is in use. Each setter stores its value and raises a change notification named after
 * the property.
 */
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using BelbeNor;

namespace Adapter.Model.CryptoProxy
{
    public class CryptoTargetUrl : ViewModelBase
    {
        private bool _isUse;
        private string _target;
        private string _url;
        private string _exchange;

        /// <summary>
        /// Defaults to false, so a new entry is off until set.
        /// </summary>
        public bool IsUse
        {
            get { return _isUse; }
            set { _isUse = value;
                OnPropertyChanged("IsUse");
            }
        }

        public string Target
        {
            get { return _target; }
            set { _target = value;
                OnPropertyChanged("Target");
            }
        }

        public string Url
        {
            get { return _url; }
            set { _url = value;
                OnPropertyChanged("Url");
            }
        }

        public string Exchange
        {
            get { return _exchange; }
            set { _exchange = value;
                OnPropertyChanged("Exchange");
            }
        }
    }
}
