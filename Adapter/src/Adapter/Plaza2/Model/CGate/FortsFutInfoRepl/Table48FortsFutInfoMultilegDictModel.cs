/*
 * Builds a change-notifying record from one CGate stream data message or from a list of
 * field-value pairs, holding replication counters, session schedule times and three further
 * integers. Both the list constructor and Parse hand off to SetValue, which walks the field-name
 * list and calls the typed getter for each name it recognises. Every property setter passes its
 * backing field by reference to SetField along with its own property name, so notifications are
 * keyed by that name. Instances share no state, and each parse yields a new object.
 */
using System;
using System.Collections.Generic;
using BelbeNor;
using ru.micexrts.cgate.message;
using ru.micexrts.cgate;

namespace Adapter.Plaza2.Model.CGate.FortsFutInfoRepl
{
    /// <summary>
    /// Each setter's string argument must match its property name exactly, since a misspelt string
    /// would raise the notification under a name no binding listens for.
    /// </summary>
    public class Table48FortsFutInfoMultilegDictModel : ViewModelBase
	{
		#region Properties
		/// <summary>
		/// The three replication values are long while every other numeric property is int, so
		/// SetValue must pair GetLong with these and GetInt with the rest.
		/// </summary>
		private long _replId;
		public long ReplId 
        {
			get { return _replId; }
			set { SetField(ref _replId, value, "ReplId"); }
		}

		private long _replRev;
		public long ReplRev 
        {
			get { return _replRev; }
			set { SetField(ref _replRev, value, "ReplRev"); }
		}

		private long _replAct;
		public long ReplAct 
        {
			get { return _replAct; }
			set { SetField(ref _replAct, value, "ReplAct"); }
		}

		private int _sessId;
		public int SessId 
        {
			get { return _sessId; }
			set { SetField(ref _sessId, value, "SessId"); }
		}

		private DateTime _begin;
		public DateTime Begin 
        {
			get { return _begin; }
			set { SetField(ref _begin, value, "Begin"); }
		}

		private DateTime _end;
		public DateTime End 
        {
			get { return _end; }
			set { SetField(ref _end, value, "End"); }
		}

		private int _state;
		public int State 
        {
			get { return _state; }
			set { SetField(ref _state, value, "State"); }
		}

		private int _optSessId;
		public int OptSessId 
        {
			get { return _optSessId; }
			set { SetField(ref _optSessId, value, "OptSessId"); }
		}

		private DateTime _interClBegin;
		public DateTime InterClBegin 
        {
			get { return _interClBegin; }
			set { SetField(ref _interClBegin, value, "InterClBegin"); }
		}

		private DateTime _interClEnd;
		public DateTime InterClEnd 
        {
			get { return _interClEnd; }
			set { SetField(ref _interClEnd, value, "InterClEnd"); }
		}

		private int _interClState;
		public int InterClState 
        {
			get { return _interClState; }
			set { SetField(ref _interClState, value, "InterClState"); }
		}

		private int _eveOn;
		public int EveOn 
        {
			get { return _eveOn; }
			set { SetField(ref _eveOn, value, "EveOn"); }
		}

		private DateTime _eveBegin;
		public DateTime EveBegin 
        {
			get { return _eveBegin; }
			set { SetField(ref _eveBegin, value, "EveBegin"); }
		}

		private DateTime _eveEnd;
		public DateTime EveEnd 
        {
			get { return _eveEnd; }
			set { SetField(ref _eveEnd, value, "EveEnd"); }
		}

		private int _monOn;
		public int MonOn 
        {
			get { return _monOn; }
			set { SetField(ref _monOn, value, "MonOn"); }
		}

		private DateTime _monBegin;
		public DateTime MonBegin 
        {
			get { return _monBegin; }
			set { SetField(ref _monBegin, value, "MonBegin"); }
		}

		private DateTime _monEnd;
		public DateTime MonEnd 
        {
			get { return _monEnd; }
			set { SetField(ref _monEnd, value, "MonEnd"); }
		}

		private DateTime _posTransferBegin;
		public DateTime PosTransferBegin 
        {
			get { return _posTransferBegin; }
			set { SetField(ref _posTransferBegin, value, "PosTransferBegin"); }
		}

		private DateTime _posTransferEnd;
		public DateTime PosTransferEnd 
        {
			get { return _posTransferEnd; }
			set { SetField(ref _posTransferEnd, value, "PosTransferEnd"); }
		}

		/// <summary>
		/// These three int properties are the only ones not also found in
		/// Table47FortsFutInfoSessionModel, whose properties this class otherwise repeats name for
		/// name.
		/// </summary>
		private int _isinId;
		public int IsinId 
        {
			get { return _isinId; }
			set { SetField(ref _isinId, value, "IsinId"); }
		}

		private int _isinIdLeg;
		public int IsinIdLeg 
        {
			get { return _isinIdLeg; }
			set { SetField(ref _isinIdLeg, value, "IsinIdLeg"); }
		}

		private int _qtyRatio;
		public int QtyRatio 
        {
			get { return _qtyRatio; }
			set { SetField(ref _qtyRatio, value, "QtyRatio"); }
		}
		#endregion

        /// <summary>
        /// Leaves every field at its default so that Parse can fill in just the listed fields
        /// afterwards.
        /// </summary>
        public Table48FortsFutInfoMultilegDictModel()
        {
        }

        /// <summary> Запись из полей со значениями </summary>
        public Table48FortsFutInfoMultilegDictModel(List<FieldMessage> fields)
        {
            // The same list serves twice: ToMessage turns it into the message that the getters
            // read, and SetValue walks it for the names to read.
            SetValue(FieldMessage.ToMessage(fields), fields);
        }

        /// <summary>
        /// Creates a new record per message, so fields absent from fieldsName stay at their
        /// defaults: zero for integers and DateTime.MinValue for times.
        /// </summary>
        public static Table48FortsFutInfoMultilegDictModel Parse(StreamDataMessage mes, List<FieldMessage> fieldsName)
        {
			// The record is created before any read, so a getter exception escapes before the
			// return and the caller never receives a partly filled object.
			var table = new Table48FortsFutInfoMultilegDictModel();
			table.SetValue(mes, fieldsName);
		   return (table);
		}
					
		/// <summary>
		/// Reads the session schedule and multileg leg field sets; each name in fieldsName is matched
		/// to one property and unknown names are skipped. No read is guarded, so a failing getter
		/// aborts the whole parse.
		/// </summary>
		private void SetValue(ru.micexrts.cgate.message.StreamDataMessage mes, List<FieldMessage> fieldsName)
		{
			// Reads follow the order of fieldsName; a name listed twice, such as [sessId, sessId],
			// calls GetInt twice and assigns the same property again.
			foreach (var f in fieldsName)
			{
				// C# string switches compare case-sensitively, so a name like "SessId" or
				// "session_id" matches no case and is skipped without any error.
				switch (f.fieldName)
				{
					case "replId": ReplId = mes.GetLong("replId"); break;
					case "replRev": ReplRev = mes.GetLong("replRev"); break;
					case "replAct": ReplAct = mes.GetLong("replAct"); break;
					// sessId and optSessId are both read as int, so each keeps its own value and
					// neither is derived from the other.
					case "sessId": SessId = mes.GetInt("sessId"); break;
					// An unlisted time field stays at DateTime.MinValue, which should be treated
					// as unset rather than as a real boundary.
					case "begin": Begin = mes.GetTime("begin"); break;
					case "end": End = mes.GetTime("end"); break;
					case "state": State = mes.GetInt("state"); break;
					case "optSessId": OptSessId = mes.GetInt("optSessId"); break;
					case "interClBegin": InterClBegin = mes.GetTime("interClBegin"); break;
					case "interClEnd": InterClEnd = mes.GetTime("interClEnd"); break;
					// The interClState value is kept as the raw integer from the message; no
					// mapping to named states happens here.
					case "interClState": InterClState = mes.GetInt("interClState"); break;
					// The On flags are stored as raw integers, and their Begin and End times are
					// stored whatever the flag holds.
					case "eveOn": EveOn = mes.GetInt("eveOn"); break;
					case "eveBegin": EveBegin = mes.GetTime("eveBegin"); break;
					case "eveEnd": EveEnd = mes.GetTime("eveEnd"); break;
					case "monOn": MonOn = mes.GetInt("monOn"); break;
					case "monBegin": MonBegin = mes.GetTime("monBegin"); break;
					case "monEnd": MonEnd = mes.GetTime("monEnd"); break;
					// The position-transfer pair is read independently, so a list naming only
					// posTransferBegin leaves PosTransferEnd at DateTime.MinValue.
					case "posTransferBegin": PosTransferBegin = mes.GetTime("posTransferBegin"); break;
					case "posTransferEnd": PosTransferEnd = mes.GetTime("posTransferEnd"); break;
					// The multileg instrument, its leg instrument and the leg's contract ratio.
					case "isinId": IsinId = mes.GetInt("isinId"); break;
					case "isinIdLeg": IsinIdLeg = mes.GetInt("isinIdLeg"); break;
					// The switch has no default branch, so any name after the last case is ignored
					// and the loop moves on to the next entry.
					case "qtyRatio": QtyRatio = mes.GetInt("qtyRatio"); break;
				}
			}
		}
    }
}
