using System;
using System.Collections.Generic;
using System.ComponentModel;

namespace ConstructorLib.Config
{
	/// <summary>
	/// Аргумент Базового блока
	/// <para>
	/// DataType - ConstructorLib.Config.Helper.DataType
	/// </para>
	/// Настройки, которые влияют на поведение блока:
	///	<para>
	/// PrefixValStr - указывается в конммили денежных преобразований ($123,45) или процент (12.34%)
	///	</para>
	///	<para>
	/// ValStr - каст значения в строку
	///	</para>
	///	<para>
	/// ValSelectedIndex - значение для типов с выпадающим списком
	///	</para>
	///	<para>
	/// ValIsChecked - флаг для чекбоксов и подобных типов
	///	</para>
	///	<para>
	/// IsShowStplInput - если значение равняется false, то значок плюса для добавления блоков внутрь не отображается
	///	</para>
	///	<para>
	/// InputCollection - список значений для типов с выпадающим списком
	///	</para>
	///	<para>
	/// BlockArgDisplayName - отображаемое имя аргумента
	///	</para>
	///	<para>
	/// PropertyInputType - ConstructorLib.Config.Helper.InputTypes
	///	</para>
	///	<para>
	/// ToolTip - строка, описывающая аргумент (показывается при поднесении курсора мыши)
	///	</para>
	///	<para>
	/// BlackListId - список блоков, которые нельзя вкладывать в данный аргумент
	///	</para>
	///	<para>
	/// HasDefaultValue - ставится, если у аргумента может быть пустым
	///	</para>
	/// </summary>
    [Serializable]
    public class Argument
    {
		/// <summary>
		/// Fields are read as ConstructorLib.Config.Helper.DataType (DataType) and
		/// ConstructorLib.Config.Helper.InputTypes (PropertyInputType), as listed above.
		/// </summary>
		public string ArgName { get; set; }
		public string EnumRootName { get; set; }
		/// <summary>
		/// Starts as an empty string rather than null.
		/// </summary>
		public string ValStr { get; set; } = "";
		public int DataType { get; set; }
		public string PrefixValStr { get; set; }
		public int ValSelectedIndex { get; set; }
		public bool? ValIsChecked { get; set; }
		public bool IsShowStplInput { get; set; } = true;
	    public int PropertyInputType { get; set; }

	    private object _inputCollection;

		/// <summary>
		/// Typed as object, so any collection can be bound here; the class is [Serializable], so
		/// whatever is stored must also be serializable for binary cloning.
		/// </summary>
		public object InputCollection
		{
			get {return _inputCollection;}
			set { _inputCollection = value; }
		}

		public List<string> BlackListId { get; set; } = new List<string>();
		public int UserInputType { get; set; }
		public string BlockArgDisplayName { get; set; } = "";
		public string ToolTip { get; set; }
		public bool HasDefaultValue { get; set; }
		public DateTime TimeOnly { get; set; }
	}


    /// <summary>
    /// Descriptive data for a block. It is serialized together with BlockInfo, except the
    /// RelatedDeclareVar link and the event.
    /// </summary>
    [Serializable]
    public class BlockBaseInformation : INotifyPropertyChanged
    {
	    /// <summary>
	    /// Alternative BlockInfo variants of the same block; they are serialized with it.
	    /// </summary>
	    public List<BlockInfo> Overloads { get; set; } = new List<BlockInfo>();
		protected string varName;
		/// <summary>
		/// Raises PropertyChanged on every assignment, even when the value is unchanged.
		/// </summary>
		public string DefaultTitle
        {
            get { return defaultTitle; }
            set
            {
                defaultTitle = value;

                OnPropertyChanged();
            }
        }

		public string SuggestCode { get; set; }

		public List<string> AltId { get; set; }
	    public string Description { get; set; }
	    public List<BlockProperty> DeclareVarToVarListProps { get; set; }
	    public string VarName
		{
			get { return varName; }
			set
			{
				varName = value;

				OnPropertyChanged();
			}
	    }

		protected string defaultTitle;

	    public string ClassObjVarName { get; set; }
		public int LoopType { get; set; }
		public int DataType { get; set; }
		public int ValueDataType { get; set; }

	    public string CSharpName { get; set; }

	    public bool isMethodFunc { get; set; }



		/// <summary>
		/// Excluded from serialization, so a binary round trip leaves it null; DeepCloneBlockInfo
		/// copies the reference back by hand.
		/// </summary>
		[NonSerialized]
		private BlockInfo _relatedBlocks;

		public BlockInfo RelatedDeclareVar
		{
			get { return _relatedBlocks; }
			set { _relatedBlocks = value; }
		}

		public bool IsDefaultBlock { get; set; }


		/// <summary>
		/// The [field:] target keeps subscribers, usually UI objects, out of the serialized graph.
		/// </summary>
		[field: NonSerialized]
		public event PropertyChangedEventHandler PropertyChanged;

		public void OnPropertyChanged([System.Runtime.CompilerServices.CallerMemberName] string prop = "")
	    {
		    PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(prop));
	    }
	} 
}
