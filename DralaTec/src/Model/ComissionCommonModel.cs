/*
 * Holds the commission list and two flags that control how commissions are applied, and moves them
 * between instances and through .NET serialization. The copy constructor and Copy make a deep copy
 * of the list by building a new ComissionModel for each entry, so edits to the copy do not reach
 * the source items. GetObjectData writes each field under its property's name, and the
 * deserialization constructor reads entries back by matching those names to public properties, so
 * keys and property names must stay equal.
 */
using System;
using System.Collections.ObjectModel;
using System.Reflection;
using System.Runtime.Serialization;
using System.Xml.Serialization;
using BelbeNor;

namespace DralaTec.Model
{
    [Serializable]
    public class ComissionCommonModel : ViewModelBase, ISerializable
    {
        bool _isUpdateComis;
        /// <summary>
        /// true - идет обновление параметров - флаг, чтобы кол-во обсчетов паук - не увеличивалось постоянно.
        /// </summary>
        public bool IsUpdateComis
        {
            get { return _isUpdateComis; }
            set { _isUpdateComis = value; }
        }

        /// <summary>
        /// Список комиссий
        /// </summary>
        ObservableCollection<ComissionModel> _comisModelList;
        public ObservableCollection<ComissionModel> ComisModelList
        {
            get { return _comisModelList; }
            set { _comisModelList = value; }
        }

        /// <summary>
        /// Использовать Комиссии прописанные в файле. 
        /// </summary>
        bool _usePerconalSettingComis;
        public bool UsePerconalSettingComis
        {
            get { return _usePerconalSettingComis; }
            set { _usePerconalSettingComis = value; }
        }

        /// <summary>
        /// Использовать Комиссии в расчетах прибыли.
        /// </summary>
        bool _useComisForProfitLoss;
        public bool UseComisForProfitLoss 
        {
            get { return _useComisForProfitLoss; }
            set { _useComisForProfitLoss = value; }
        }

        #region ISerializable Members

        public void GetObjectData(SerializationInfo info, StreamingContext context)
        {
            info.AddValue("IsUpdateComis", _isUpdateComis);
            // Stores the list object itself; its ComissionModel items are written by their own
            // GetObjectData, and a null list is stored as null.
            info.AddValue("ComisModelList", _comisModelList);
            info.AddValue("UsePerconalSettingComis", _usePerconalSettingComis);
            info.AddValue("UseComisForProfitLoss", _useComisForProfitLoss);
        }

        #endregion

        public ComissionCommonModel() { }
        /// <summary>
        /// Deep copy: a null source list leaves this list null, otherwise each item is copied
        /// through ComissionModel's copy constructor, which copies all nine fields.
        /// </summary>
        public ComissionCommonModel(ComissionCommonModel com)
        {
            _isUpdateComis = com._isUpdateComis; 
            if (com._comisModelList != null)
            {
                _comisModelList = new ObservableCollection<ComissionModel>();
                foreach (var comis in com._comisModelList)
                {
                    ComissionModel comCopy = new ComissionModel(comis);
                    _comisModelList.Add(comCopy);
                }
            }
            _usePerconalSettingComis = com._usePerconalSettingComis;
            _useComisForProfitLoss = com._useComisForProfitLoss;
        }
        /// <summary>
        /// Same copying as the copy constructor but onto an existing instance; when the source list
        /// is null, the current list is left as it was.
        /// </summary>
        public void Copy(ComissionCommonModel com)
        {
            _isUpdateComis = com._isUpdateComis; 
            if (com._comisModelList != null)
            {
                // A fresh collection replaces the old one, so anything still holding the previous
                // collection object keeps seeing the old items.
                _comisModelList = new ObservableCollection<ComissionModel>();
                foreach (var comis in com._comisModelList)
                {
                    ComissionModel comCopy = new ComissionModel(comis);
                    _comisModelList.Add(comCopy);
                }
            }
            _usePerconalSettingComis = com._usePerconalSettingComis;
            _useComisForProfitLoss = com._useComisForProfitLoss;
        }
        /// <summary>
        /// Для десериализации
        /// </summary>
        /// <param name="info"></param>
        /// <param name="context"></param>
        public ComissionCommonModel(SerializationInfo info, StreamingContext context)
        {
            //трансфер старых сохранок - чтобы не терялись данные
            Type type = this.GetType();
            // Each stored entry is matched by name against every public property; entries with no
            // matching property are skipped, and properties with no entry keep their defaults.
            // Example: an entry named UseComisForProfitLoss with value true sets that property to
            // true.
            foreach (var item in info)
            {
                foreach (PropertyInfo property in type.GetProperties())
                {
                    if (item.Name == property.Name)
                    {
                        // The stored value is assigned as is, so its runtime type must fit the
                        // property type or SetValue throws.
                        property.SetValue(this, item.Value, null);
                    }
                }
            }
        }
    }
}
