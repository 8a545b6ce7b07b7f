using System.Collections.Generic;
using System.Linq;
using ru.micexrts.cgate.message;
using Adapter.Plaza2.Model.CGate;
using ru.micexrts.cgate;


namespace Adapter.Plaza2.LogicPlaza2
{
	public static class DynamicCreateFields
	{
		/// <summary>
		/// Gives every result table of data the field names of the first scheme message whose name
		/// equals streamPlaza2.
		/// </summary>
		public static void SetFeilds(Data data, SchemeDesc schemeDesc,string streamPlaza2)
		{
			//get all tables on this stream plaza 2
			List<object> tableRecipe = schemeDesc.messages.Where(m => m.name == streamPlaza2)        // select only the streams that contain the right name
				.Select(m => (object)m)
				.ToList();

			// Null when no message in the scheme has that name; the cast then fails inside
			// SetFields.
			MessageDesc messageDesc=(MessageDesc)tableRecipe.FirstOrDefault();

			//create fields for access to object params
			foreach (var resultTable in data.ResultTables)
			{
				SetFields(resultTable.Fields, messageDesc);
			}
		}

		/// <summary>
		/// Создание параметров объекта
		/// </summary>
		internal static void SetFields(List<FieldMessage> listField, object messageDesc)
		{
			int count= 0;
			// Names are copied by position, so listField must hold at least as many entries as the
			// message has fields; extra entries keep their old names.
			foreach (var field in ((MessageDesc)messageDesc).fields)
			{
				listField[count].Name = field.name;
				count++;
			}

		}
		


	}
}
