/*
 * Describes one column by its name, number, collapsed flag and width, and implements
 * ISerializable. Only NameColumn raises a change notification when set.
 */
using BelbeNor;
using DralaTec.Model;
using System;
using System.Runtime.Serialization;

namespace ModulSolution.Model
{
	[Serializable]
	public class ColumnModel : ViewModelBase, ISerializable
	{
		private string _nameColumn;

		private int _number;

		private bool _isCollapse;

		private double _width;

		public string NameColumn
		{
			get
			{
				return this._nameColumn;
			}
			set
			{
				this._nameColumn = value;
				this.OnPropertyChanged("NameColumn");
			}
		}

		/// <summary>
		/// Number, IsCollapse and Width setters only store the value. Unlike NameColumn, they raise
		/// no OnPropertyChanged, so listeners are not told of changes.
		/// </summary>
		public int Number
		{
			get
			{
				return this._number;
			}
			set
			{
				this._number = value;
			}
		}

		public bool IsCollapse
		{
			get
			{
				return this._isCollapse;
			}
			set
			{
				this._isCollapse = value;
			}
		}

		public double Width
		{
			get
			{
				return this._width;
			}
			set
			{
				this._width = value;
			}
		}

		/// <summary>
		/// Formatters call this constructor, which ISerializable requires, when rebuilding an
		/// instance from serialized data.
		/// </summary>
		public ColumnModel(SerializationInfo info, StreamingContext context)
		{
		}

		public ColumnModel()
		{
		}

		public void GetObjectData(SerializationInfo info, StreamingContext context)
		{
		}
	}
}
