/*
 * Holds one form parameter: its name, its value as text, and a list of string values. Each setter
 * stores the value and then calls the base class's property-changed notification, so bound views
 * refresh after every assignment.
 */
namespace DralaTec.Data
{
    using System.Collections.Generic;

    using DralaTec.Model;
    using BelbeNor;

    /// <summary>
    /// Значение, присутсвующее в форме с параметрами
    /// </summary>
    public class TmpValue : ViewModelBase
    {
        #region Поля

        private string _nameParam;

        private string _valueString;

        private List<string> _valueList;

        #endregion

        #region Свойства

        /// <summary>
        /// Спиксок значений параметра
        /// </summary>
        public List<string> ValueList
        {
            get
            {
                return this._valueList;
            }

            set
            {
                this._valueList = value;
                // Only replacing the list calls this. Adding or removing items in place gives no
                // notification.
                this.OnPropertyChanged();
            }
        }

        /// <summary>
        /// Имя параметра
        /// </summary>
        public string NameParam
        {
            get
            {
                return this._nameParam;
            }

            set
            {
                this._nameParam = value;
                this.OnPropertyChanged();
            }
        }

        /// <summary>
        /// Значение параметра
        /// </summary>
        public string ValueString
        {
            get
            {
                return this._valueString;
            }

            set
            {
                this._valueString = value;
                // Called on every assignment, even an unchanged value, since the setter does no
                // comparison.
                this.OnPropertyChanged();
            }
        }

        #endregion
    }
}
