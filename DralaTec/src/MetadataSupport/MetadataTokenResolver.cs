/*
 * Turns metadata tokens into runtime type and field handles, looked up in the first module of the
 * assembly that holds this class. The static constructor fills the shared CurrentModule once,
 * using small wrappers for Type.GetTypeFromHandle, Assembly.GetModules and Module.ModuleHandle.
 * After that, the resolve methods need no setup. Every method is marked NoInlining.
 */
using System;
using System.Reflection;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Forms;


namespace MetadataSupport
{
    partial class MetadataTokenResolver
    {
        /// <summary>
        /// Only the static constructor sets this, and both resolve methods read it, so every token
        /// is looked up in this one module.
        /// </summary>
        internal static ModuleHandle CurrentModule;
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static RuntimeTypeHandle ResolveTypeHandle(int token)
        {
         
            // A token that is not a valid type token in CurrentModule makes the runtime call throw
            // instead of returning an empty handle.
            return CurrentModule.GetRuntimeTypeHandleFromMetadataToken(token);
        }
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static RuntimeFieldHandle ResolveFieldHandle(int token)
        {
           
            return CurrentModule.GetRuntimeFieldHandleFromMetadataToken(token);

        }

        #region Раздел методов
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public MetadataTokenResolver()
        {
           
            OwIlr7WL7rv937oKxA4k(this);
        }
        
        #endregion
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        static MetadataTokenResolver()
        {
          
            // Index 0 is the assembly's first module, which is the only one in a single-module
            // assembly. The casts undo the object return types of the wrappers.
            CurrentModule = GetModuleHandle(((Module[])GetModules(GetTypeFromHandle(typeof(MetadataTokenResolver).TypeHandle).Assembly))[0]);
        }
        
        
        
        /// <summary>
        /// These return constant results, and NoInlining keeps each use a real call instead of a
        /// literal at the call site.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static bool ReturnTrue()
        {
            return true;
        }
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static bool ReturnFalse()
        {
            return false;
        }
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static Type GetTypeFromHandle(RuntimeTypeHandle a)
        {
            return Type.GetTypeFromHandle(a);
        }
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static object GetModules(object a)
        {
            return ((Assembly)a).GetModules();
        }
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static ModuleHandle GetModuleHandle(object a)
        {
            return ((Module)a).ModuleHandle;
        }
    }
}
