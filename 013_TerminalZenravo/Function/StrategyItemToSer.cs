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
        public static Type GetTypeFromScript(StratetgyItem item)
        {
            return Compile(Encoding.UTF8.GetString(File.Exists(item.Path) ? StringExtension.ReadScriptToByteArray(item.Path) : item.RobotByte));
        }

        public static Type GetTypeFromScript(string path)
        {
            return Compile(File.ReadAllText(path));
        }

        /// <summary>
        /// Первый класс скрипта; null - скрипт не компилируется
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
                return result.Errors.HasErrors ? null : result.CompiledAssembly.GetTypes().FirstOrDefault(t => t.IsClass);
            }
        }
    }
}
