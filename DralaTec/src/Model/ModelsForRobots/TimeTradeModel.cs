/*
 * Holds a flag and a list of per-action time entries, raising a property-change notification when
 * either property is set. The parameterless constructor seeds three entries, Close, OpenLong and
 * OpenShort, and Copy rebuilds the list entry by entry so the two objects share no entry. The
 * SerializationInfo pair writes and reads the flag and the list under their property names.
 */
using System;
using System.Collections.Generic;
using System.Runtime.Serialization;
using DralaTec.Model.ModelsForRobots;
using BelbeNor;

namespace DralaTec.Model.ModelsForRobots
{
    [Serializable]
    public class TimeTradeModel : ViewModelBase, ISerializable
    {
        private bool _ignorTimeExchange;

        private List<TimeOpenPozModel> _timeOpenPozModelslist;

        public bool IgnorTimeExchange
        {
            get { return _ignorTimeExchange; }
            set
            {
                _ignorTimeExchange = value;
                OnPropertyChanged("IgnorTimeExchange");
            }
        }

        public List<TimeOpenPozModel> TimeOpenPozModelslist
        {
            get { return _timeOpenPozModelslist; }
            set 
            { 
                _timeOpenPozModelslist = value;
                OnPropertyChanged("TimeOpenPozModelslist");
            }
        }

        /// <summary>
        /// The list is added by reference; the formatter serializes its entries as part of the
        /// object graph, so TimeOpenPozModel must itself be serializable.
        /// </summary>
        public void GetObjectData(SerializationInfo info, StreamingContext context)
        {
            info.AddValue("IgnorTimeExchange", IgnorTimeExchange);
            info.AddValue("TimeOpenPozModelslist", TimeOpenPozModelslist);
        }

        public TimeTradeModel()
        {
            TimeOpenPozModelslist = new List<TimeOpenPozModel>();

            // Only the Close entry gets IsClosePoz true; the two open entries keep
            // TimeOpenPozModel's defaults apart from TypeAction.
            TimeOpenPozModel closePoz = new TimeOpenPozModel();
            closePoz.IsClosePoz = true;
            closePoz.TypeAction = "Close";
            TimeOpenPozModelslist.Add(closePoz);

            TimeOpenPozModel openLong = new TimeOpenPozModel();
            openLong.TypeAction = "OpenLong";
            TimeOpenPozModelslist.Add(openLong);

            TimeOpenPozModel openShort = new TimeOpenPozModel();
            openShort.TypeAction = "OpenShort";
            TimeOpenPozModelslist.Add(openShort);

        }

        /// <summary>
        /// Runs without the parameterless constructor, so the list is null and Copy creates it,
        /// giving exactly the source's entries and no seeded defaults.
        /// </summary>
        public TimeTradeModel(TimeTradeModel ttm)
        {
            this.Copy(ttm);
        }

        public void Copy(TimeTradeModel ttm)
        {
            this.IgnorTimeExchange = ttm.IgnorTimeExchange;
            // An existing list is cleared and refilled instead of replaced, so holders of that
            // list see the new entries, but the setter does not run and no TimeOpenPozModelslist
            // notification is raised; copying an object onto itself empties its list, as Clear
            // runs before the loop reads it.
            if (this.TimeOpenPozModelslist == null)
            {
                this.TimeOpenPozModelslist = new List<TimeOpenPozModel>();
            }
            else
            {
                this.TimeOpenPozModelslist.Clear();
            }

            // A null source list throws NullReferenceException here; each entry is rebuilt field
            // by field, so any TimeOpenPozModel member not listed keeps the value its constructor
            // gives.
            for (int i = 0; i < ttm.TimeOpenPozModelslist.Count; i++)
            {
                TimeOpenPozModel timpmodel = new TimeOpenPozModel();
                timpmodel.TypeAction = ttm.TimeOpenPozModelslist[i].TypeAction;
                timpmodel.IsUse = ttm.TimeOpenPozModelslist[i].IsUse;
                timpmodel.IsClosePoz = ttm.TimeOpenPozModelslist[i].IsClosePoz;
                timpmodel.IsKillOrdersForOpen = ttm.TimeOpenPozModelslist[i].IsKillOrdersForOpen;
                timpmodel.IsKillOrdersForClose = ttm.TimeOpenPozModelslist[i].IsKillOrdersForClose;
                timpmodel.TimeBeforeEnd = ttm.TimeOpenPozModelslist[i].TimeBeforeEnd;
                timpmodel.IsMarket = ttm.TimeOpenPozModelslist[i].IsMarket;
                timpmodel.TypeActionAfterTimeTrade = ttm.TimeOpenPozModelslist[i].TypeActionAfterTimeTrade;
                timpmodel.TimeStart = ttm.TimeOpenPozModelslist[i].TimeStart;
                timpmodel.TimeEnd = ttm.TimeOpenPozModelslist[i].TimeEnd;
                timpmodel.IsTorgMonday = ttm.TimeOpenPozModelslist[i].IsTorgMonday;
                timpmodel.IsTorgTuesday = ttm.TimeOpenPozModelslist[i].IsTorgTuesday;
                timpmodel.IsTorgWednesday = ttm.TimeOpenPozModelslist[i].IsTorgWednesday;
                timpmodel.IsTorgThursday = ttm.TimeOpenPozModelslist[i].IsTorgThursday;
                timpmodel.IsTorgFriday = ttm.TimeOpenPozModelslist[i].IsTorgFriday;
                timpmodel.IsTorgSaturday = ttm.TimeOpenPozModelslist[i].IsTorgSaturday;
                timpmodel.IsTorgSunday = ttm.TimeOpenPozModelslist[i].IsTorgSunday;
                timpmodel.DayTorg = ttm.TimeOpenPozModelslist[i].DayTorg;
                this.TimeOpenPozModelslist.Add(timpmodel);
            }

        }


        // Загрузка для последующего сохранения
        public TimeTradeModel(SerializationInfo info, StreamingContext context)
        {
            // With null info both fields keep their defaults: IgnorTimeExchange false and a null
            // list.
            if (info == null)
            {
                return;
            }

            this.IgnorTimeExchange = (bool)info.GetValue("IgnorTimeExchange", typeof(bool));
            // No seeded entries are added here; the list is exactly what was stored, possibly
            // null.
            this.TimeOpenPozModelslist = (List<TimeOpenPozModel>)info.GetValue("TimeOpenPozModelslist", typeof(List<TimeOpenPozModel>));


        }

    }
}
