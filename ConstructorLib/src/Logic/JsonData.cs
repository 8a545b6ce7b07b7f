using ConstructorLib.Config;
using ConstructorLib.Models;
using ConstructorLib.View.Contorols;
using Newtonsoft.Json;
using System.Collections.Generic;
using System.IO;

namespace ConstructorLib.Logic
{
    /// <summary>
    /// Работа с json - файлами (вся логика по обработке json - файлов)
    /// </summary>
	public class JsonData
	{
        /// <summary>
        /// Текущая информация о методах
        /// </summary>
		private MethodsInfoModel CurrentMethodsInfo { get; set; }

        /// <summary>
        /// Конструктор класса
        /// </summary>
        /// <param name="currentMethodsInfo">Текущая информация о методах</param>
		public JsonData(MethodsInfoModel currentMethodsInfo)
		{
			// A null model is replaced by an empty one with an initialised methods list, so
			// AddMethodInfo can always append after construction through this path.
			CurrentMethodsInfo = currentMethodsInfo;
			if (CurrentMethodsInfo == null)
			{
                // Если информации о методах нет, то создается
				CurrentMethodsInfo = new MethodsInfoModel();
				CurrentMethodsInfo.methods = new List<Method>();
			}
        }

        /// <summary>
        /// Установить информацию по методам
        /// </summary>
        /// <param name="currentMethods">Информация по методам</param>
		public void SetMethodsInfo(MethodsInfoModel currentMethods)
		{
			// No null check here, unlike the constructor; passing null makes a later AddMethodInfo
			// throw when it reads the methods list.
			CurrentMethodsInfo = currentMethods;
		}

        /// <summary>
        /// Получить информацию по методам
        /// </summary>
        /// <returns>Информация по методам</returns>
		public MethodsInfoModel GetMethodsInfo()
		{
			return CurrentMethodsInfo;
		}

        /// <summary>
        /// Добавить информацию о методе в json - файл
        /// </summary>
        /// <param name="block">Блок, которым описывается метод</param>
        /// <param name="methodBody">Тело метода</param>
		public void AddMethodInfo(ConstBlock block, string methodBody)
		{
			BlockInfo blockInformation = block.BlockInformation;

            BlockProperty methodName = BlockLanguage.GetProp(block, "method_name");

            BlockProperty methodCSharp = BlockLanguage.GetProp(block, "method_csharp");

            BlockProperty methodDesc = BlockLanguage.GetProp(block, "method_desc");

            // The selected item is cast with "as", so a selection that is not a BaseDropDownList
            // yields null and reading Name throws.
            string methodType = (BlockLanguage.GetProp(block, "method_type").SelectedItem as BaseDropDownList).Name;

            BlockProperty paramCount = BlockLanguage.GetProp(block, "param_count");

            List<MethodParam> methodParams = new List<MethodParam>();

			// param_count is parsed on every pass; a non-numeric value throws FormatException, and
			// zero or a negative count adds no parameters.
			for (int i = 0; i < int.Parse(paramCount.ValStr); i++)
			{
				// Parameter properties are looked up by index suffix, so a count of 2 reads
				// var_name_0 and var_name_1.
				string paramName = BlockLanguage.GetProp(block, $"var_name_{i}").ValStr;
				string paramDesc = BlockLanguage.GetProp(block, $"var_desc_{i}").ValStr;
				string paramType = (BlockLanguage.GetProp(block, $"var_type_{i}").SelectedItem as BaseDropDownList).Name;

				methodParams.Add(new MethodParam { paramName = paramName, paramType = paramType, paramDesc = paramDesc });
			}

			CurrentMethodsInfo.methods.Add(new Method
			{
				methodName = methodName.ValStr,
				methodCSharp = methodCSharp.ValStr,
				description = methodDesc.ValStr,
				returnType = methodType,
				methodParams = methodParams,
				methodBody = methodBody
			});

			// Each added method rewrites the whole file with the full list, not just the new
			// entry.
			SetMethodsInfo();
		}

        /// <summary>
        /// Записать текущую информацию о методах в json - файл
        /// </summary>
		private void SetMethodsInfo()
		{
            // The path depends on the process working directory; the "JSON data files" folder is
            // created there when missing.
            string curMethodInfoPath = Path.Combine(System.Environment.CurrentDirectory, @"JSON data files\", "MethodList.json");

            string jsonString = JsonConvert.SerializeObject(CurrentMethodsInfo);

            Directory.CreateDirectory(Path.GetDirectoryName(curMethodInfoPath));
            File.WriteAllText(curMethodInfoPath, jsonString);
		}

        /// <summary>
        /// Прочитать информацию о методах из json - файла (null, если файла нет)
        /// </summary>
		public static MethodsInfoModel ReadMethodsInfo()
		{
            string curMethodInfoPath = Path.Combine(System.Environment.CurrentDirectory, @"JSON data files\", "MethodList.json");

            if (!File.Exists(curMethodInfoPath))
                return null;

            return JsonConvert.DeserializeObject<MethodsInfoModel>(File.ReadAllText(curMethodInfoPath));
		}
	}
}
