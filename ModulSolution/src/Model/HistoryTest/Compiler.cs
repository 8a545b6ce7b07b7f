using System;
using System.CodeDom.Compiler;
using System.Linq;
using Microsoft.CSharp;

namespace ModulSolution.Model.HistoryTest
{
    /// <summary>
    /// Компиляция фильтра формулы в памяти (CodeDom): первый класс кода, наследующий FiltrCompile,
    /// создается и возвращается; при ошибках компиляции - null
    /// </summary>
    public static class Compiler
    {
        /// <summary>
        /// The source sees only the listed assemblies. The compiled type needs a public
        /// parameterless constructor, or CreateInstance throws MissingMethodException. Each call
        /// loads one more assembly into the running domain.
        /// </summary>
        public static FiltrCompile Compile(string source)
        {
            using (var provider = new CSharpCodeProvider())
            {
                var parameters = new CompilerParameters { GenerateInMemory = true };
                parameters.ReferencedAssemblies.AddRange(new[]
                {
                    "System.dll", "System.Core.dll", "Microsoft.CSharp.dll",
                    typeof(FiltrCompile).Assembly.Location, typeof(DralaTec.Model.BaseRobotModel).Assembly.Location,
                    typeof(BelbeNor.BaseClass.ICandlesSeries).Assembly.Location
                });
                var result = provider.CompileAssemblyFromSource(parameters, source);
                // Only errors make the result null; warnings do not.
                if (result.Errors.HasErrors)
                    return null;
                var type = result.CompiledAssembly.GetTypes().FirstOrDefault(t => typeof(FiltrCompile).IsAssignableFrom(t));
                return type == null ? null : (FiltrCompile)Activator.CreateInstance(type);
            }
        }
    }
}
