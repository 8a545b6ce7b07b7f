using System;
using System.ComponentModel;
using ConstructorLib.View.Contorols;

namespace ConstructorLib.Config
{
	/// <summary>
	/// Настройка базового блока
	/// <para>
	/// PropertyInputType - ConstructorLib.Config.Helper.InputTypes
	/// </para>
	/// <para>
	/// ValStr - значение, которое видит пользователь
	/// </para>
	/// <para>
	/// SelectedItem - ссылка на выбранный пункт типов с выпадающим списком
	/// </para>
	/// <para>
	/// DateOnly - время в формате датапикера
	/// </para>
	/// <para>
	/// TimeOnly - время в формате таймпикера
	/// </para>
	/// <para>
	/// ValSelectedIndex - индекс выбранного пункта в выпадающем списке
	/// </para>
	/// <para>
	/// ValIsChecked - активность чекбокса
	/// </para>
	/// <para>
	/// PropertyDisplayName - название настройки
	/// </para>
	/// <para>
	/// PropertyKey - ключ, по которому добавляется изменения в код
	/// </para>
	/// <para>
	/// RelatedArg - ссылка на аргумент блока
	/// </para>
	/// <para>
	/// RelatedClass - ссылка на описание класса блока
	/// </para>
	/// </summary>
    [Serializable]
    public class BlockProperty : INotifyPropertyChanged
    {
		/// <summary>
		/// ValStr does not raise PropertyChanged, unlike SelectedItem and ValSelectedIndex.
		/// </summary>
		protected string valStr;
		public string ValStr
		{
			get { return valStr; }
			set { valStr = value; }
		}

		protected object selectedItem;
		public object SelectedItem
		{
			get { return selectedItem; }
			set
			{
				selectedItem = value;
				OnPropertyChanged();
			}
		}

		public DateTime DateOnly { get; set; } = DateTime.MinValue;
		public DateTime TimeOnly { get; set; } = DateTime.MinValue; 

		protected int valSelectedIndex;
		public int ValSelectedIndex
		{
			get { return valSelectedIndex; }
			set
			{
				valSelectedIndex = value;
				OnPropertyChanged();
			}
		}
		public bool ValIsChecked { get; set; }

		public string PropertyKey { get; set; }
		public string PropertyDisplayName { get; set; }
		/// <summary>
		/// Serialized along with the property, so a deep clone gets its own copy of this Argument
		/// and no longer points to the one in the block.
		/// </summary>
		public Argument RelatedArg { get; set; }
		public ClassInfo RelatedClass { get; set; }
	    public int PropertyInputType { get; set; }
		/// <summary>
		/// Holds strings or BlockInfo lists (see ClassInfo.GenerateProp) and must be serializable
		/// for cloning.
		/// </summary>
		public object InputCollection { get; set; }



		[field: NonSerialized]
		public event PropertyChangedEventHandler PropertyChanged;

		public void OnPropertyChanged( [System.Runtime.CompilerServices.CallerMemberName] string prop = "") {PropertyChanged?.Invoke( this , new PropertyChangedEventArgs( prop));}
	}
}
