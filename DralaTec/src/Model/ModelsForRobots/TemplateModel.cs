/*
 * Keeps template export and import folder paths plus a list of template names. It forwards export,
 * import and apply requests to subscribers through three events. The default constructor points
 * both paths at the same Templates folder under the application base directory and creates that
 * folder. The serialization constructor reads both paths from the SerializationInfo and touches no
 * folder.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Runtime.Serialization;
using System.Xml.Serialization;
using DralaTec;
using BelbeNor;
namespace DralaTec.Model.ModelsForRobots
{
	[Serializable()]
	public partial class TemplateModel : ViewModelBase, ISerializable
	{
		/// <summary>
		/// XmlIgnore keeps this public field out of XmlSerializer output.
		/// </summary>
		[XmlIgnore]
		public bool IsVisibleElements;
		private string _pathExport = "";
		/// <summary>
		/// Handlers are stored in _onExportTemplate so that Raise_OnExportTemplate can invoke the
		/// delegate directly.
		/// </summary>
		public event TemplateModel.ExportTemplate OnExportTemplate
		{
			add
			{
				this._onExportTemplate += value;
			}
			remove
			{
				this._onExportTemplate -= value;
			}
		}
		/// <summary>
		/// The call does nothing for a null name or when no handler is attached. Otherwise every
		/// attached handler runs in subscription order.
		/// </summary>
		public void Raise_OnExportTemplate(string name)
		{
			if (name != null && this._onExportTemplate != null)
			{
				this._onExportTemplate(name);
			}
		}
		private TemplateModel.ExportTemplate _onExportTemplate;
		public event TemplateModel.ImportTemplate OnImportTemplate
		{
			add
			{
				this._onImportTemplate += value;
			}
			remove
			{
				this._onImportTemplate -= value;
			}
		}
		public void Raise_OnImportTemplate(string name)
		{
			if (name != null && this._onImportTemplate != null)
			{
				this._onImportTemplate(name);
			}
		}
		private TemplateModel.ImportTemplate _onImportTemplate;
		public event TemplateModel.ApplayTemplate OnApplayTemplate
		{
			add
			{
				this._onApplayTemplate += value;
			}
			remove
			{
				this._onApplayTemplate -= value;
			}
		}
		/// <summary>
		/// Follows the same rule as the string-based raisers, here checking the BaseRobotModel
		/// argument for null.
		/// </summary>
		public void Raise_OnApplayTemplate(BaseRobotModel brm)
		{
			if (brm != null && this._onApplayTemplate != null)
			{
				this._onApplayTemplate(brm);
			}
		}
		private TemplateModel.ApplayTemplate _onApplayTemplate;
		public string PathExport
		{
			get
			{
				return this._pathExport;
			}
			set
			{
				this._pathExport = value;
			}
		}
		private string _pathImport = "";
		public string PathImport
		{
			get
			{
				return this._pathImport;
			}
			set
			{
				this._pathImport = value;
			}
		}
		/// <summary>
		/// Starts as null and neither constructor sets it, so readers must handle null.
		/// </summary>
		private List<string> _namesTemplate;
		public List<string> NamesTemplate
		{
			get
			{
				return this._namesTemplate;
			}
			set
			{
				this._namesTemplate = value;
			}
		}
		public void GetObjectData(SerializationInfo info, StreamingContext context)
		{
			base.GetObjectData(info, context);
		}
		public TemplateModel()
		{
			this.PathExport = AppDomain.CurrentDomain.BaseDirectory + "\\Templates";
			this.PathImport = AppDomain.CurrentDomain.BaseDirectory + "\\Templates";
			// Both paths are the same folder, so once this creates it, the second Exists check
			// returns true.
			if (!Directory.Exists(this.PathExport))
			{
				Directory.CreateDirectory(this.PathExport);
			}
			if (!Directory.Exists(this.PathImport))
			{
				Directory.CreateDirectory(this.PathImport);
			}
		}
		/// <summary>
		/// Only the two paths are restored; the Templates folder is not created here.
		/// </summary>
		public TemplateModel(SerializationInfo info, StreamingContext context)
		{
			this.PathExport = (string)info.GetValue("PathExport", typeof(string));
			this.PathImport = (string)info.GetValue("PathImport", typeof(string));
		}
	}
}
