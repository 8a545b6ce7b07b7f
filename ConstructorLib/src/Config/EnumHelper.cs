using ConstructorLib.Logic;
using System;

namespace ConstructorLib.Config
{
    [Serializable]
    public class EnumHelper : BaseDropDownList
	{
		/// <summary>
		/// variable for enum display. generated in c#
		/// </summary>
		public string EnumVal { get; set; }
	}
}
