using System;
using System.CodeDom.Compiler;
using System.IO;
using System.Linq;
using System.Text;
using Microsoft.CSharp;
using ModulSolution.Model;

namespace ModulSolution.Function
{
    /// <summary>
    /// Класс, который описывает скрипт стратегии (или контейнер): скрипт компилируется в памяти
    /// со сборками программы
    /// </summary>
    public static class StrategyItemToSer
    {
        /// <summary>
        /// Скрипт - файл стратегии, а у стратегии из контейнера (путь - файл контейнера) - ее байты
        /// </summary>
        public static Type GetTypeFromScript(StratetgyItem item)
        {
            var isFile = File.Exists(item.Path) && Path.GetExtension(item.Path) != ".container";
            return Compile(Encoding.UTF8.GetString(isFile ? StringExtension.ReadScriptToByteArray(item.Path) : item.RobotByte));
        }

        public static Type GetTypeFromScript(string path)
        {
            return Compile(File.ReadAllText(path));
        }

        /// <summary>
        /// Класс стратегии скрипта (наследник Script), а без него (контейнер) - первый класс;
        /// null - скрипт не компилируется
        /// </summary>
        private static Type Compile(string code)
        {
            var parameters = new CompilerParameters { GenerateInMemory = true };
            parameters.ReferencedAssemblies.AddRange(AppDomain.CurrentDomain.GetAssemblies()
                .Where(a => !a.IsDynamic && !string.IsNullOrEmpty(a.Location))
                .GroupBy(a => a.GetName().Name).Select(g => g.First().Location).ToArray());
            using (var provider = new CSharpCodeProvider())
            {
                var result = provider.CompileAssemblyFromSource(parameters, code);
                if (result.Errors.HasErrors)
                    return null;
                var types = result.CompiledAssembly.GetTypes();
                return types.FirstOrDefault(t => t.IsSubclassOf(typeof(DralaTec.Script))) ?? types.FirstOrDefault(t => t.IsClass);
            }
        }
    }
}
