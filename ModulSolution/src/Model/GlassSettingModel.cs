/*
 * Holds one instrument symbol with two integer settings for binding, raising property change on
 * each set, and implements ISerializable. GetObjectData writes the type and assembly names, then
 * each public writable property that is not marked NonSerialized. The serialization constructor
 * passes the stored data to Deserialize.
 */
using BelbeNor;
using DralaTec.Model;
using System;
using System.Linq;
using System.Runtime.Serialization;
using System.Reflection;


namespace ModulSolution.Model
{
    [Serializable]
    public class GlassSettingModel : ViewModelBase, ISerializable
    {

        private string _symbol;
        private int _slOtstup;
        private int _volTrade;
        public string Symbol
        {
            get { return _symbol; }
            set { _symbol = value; OnPropertyChanged("Symbol"); }
        }
        public int SlOtstup
        {
            get { return _slOtstup; }
            set { _slOtstup = value; OnPropertyChanged("SlOtstup"); }
        }
        public int VolTrade
        {
            get { return _volTrade; }
            set { _volTrade = value; OnPropertyChanged("VolTrade"); }
        }
        public GlassSettingModel() { }
        /// <summary>
        /// Rejects a null info with ArgumentNullException before any value is read.
        /// </summary>
        protected GlassSettingModel(SerializationInfo info, StreamingContext context)
        {
            if (info == null)
                throw new System.ArgumentNullException("info");
            Deserialize(info, context);
        }
        public void GetObjectData(SerializationInfo info, StreamingContext context)
        {
            if (info == null)
                throw new System.ArgumentNullException("info");

            info.AddValue("Type", this.GetType().FullName);
            info.AddValue("Assembly", this.GetType().Module.Assembly.FullName);


            // GetProperties also returns public properties inherited from ViewModelBase, so any
            // writable ones are stored by name alongside Symbol, SlOtstup and VolTrade.
            foreach (var pi in GetType().GetProperties()
                .Where(pi => pi.CanWrite)
                .Where(pi => !pi.IsDefined(typeof(NonSerializedAttribute), false)))
            {

                info.AddValue(pi.Name, pi.GetValue(this, null));

            }
        }
    }
}
