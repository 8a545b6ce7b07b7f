/*
 * Its static constructor calls the same external routine that AssemblyStartup calls, once, when
 * InitializationStub is first used.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Forms;


namespace RuntimeSupport
{
    partial class InitializationStub
    {
        static bool isInitialized;
        /// <summary>
        /// The body is empty, so a call only triggers the static constructor if it has not run yet.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static void Initialize()
        {
          
        }
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public InitializationStub()
        {
          
            WOiKesWLNklYDfAUtgxj(this);
        }
        
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        static InitializationStub()
        {
 
            fSxStKlmqHyEdGRUYu.m4bpguG5abU260W8Ln.QZ27eK9Zf();
        }
    }
}
