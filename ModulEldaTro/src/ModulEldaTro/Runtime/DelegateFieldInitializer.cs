using System;
using System.Reflection;

namespace ModulEldaTro.Runtime
{
    /// <summary>
    /// Fills static delegate fields of a type with delegates built from methods of this assembly's
    /// manifest module.
    /// </summary>
    internal class DelegateFieldInitializer
    {
        internal delegate void FieldDelegate(Object o);

        /// <summary>
        /// Метод заполняет статические поля типа делегатами на методы модуля
        /// </summary>
        /// <param name="typemdt">MetadataToken типа</param>
        internal static void InitializeFields(int typemdt)
        {
            // 0x02000000 is the TypeDef table prefix of a metadata token, so typemdt is a row
            // number in that table.
            Type type = TargetModule.ResolveType(0x02000000 + typemdt);
            FieldInfo[] mas = type.GetFields();
            int i = 0;
            while (i < mas.Length)
            {
                FieldInfo fieldInfo = mas[i];

                // Each field's own metadata token plus 0x06000000 is taken as the token of the
                // target method.
                MethodInfo mInfo = (MethodInfo)TargetModule.ResolveMethod(0x06000000 + fieldInfo.MetadataToken);
                // The delegate type is the resolved type itself. The value is stored on a static
                // field, so no target object is passed.
                fieldInfo.SetValue(null, Delegate.CreateDelegate(type, mInfo));
               
                i++;
            }
        }

        internal static Module TargetModule = typeof(DelegateFieldInitializer).Assembly.ManifestModule;

       
    }
}
