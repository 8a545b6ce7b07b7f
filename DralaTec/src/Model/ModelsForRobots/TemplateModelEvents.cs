namespace DralaTec.Model.ModelsForRobots
{
	public partial class TemplateModel
	{
		public delegate void ExportTemplate(string name);

		public delegate void ImportTemplate(string name);

		public delegate void ApplayTemplate(BaseRobotModel brm);

		public void Copy(TemplateModel template)
		{
			PathExport = template.PathExport;
			PathImport = template.PathImport;
			NamesTemplate = template.NamesTemplate;
		}
	}
}
