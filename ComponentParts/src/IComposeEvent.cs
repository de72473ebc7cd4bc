/*
 * Holds four delegate shapes for callbacks: with or without a params argument array, and with or
 * without an object result.
 */
namespace ComponentParts
{
   public class IComposeEvent
    {
        #region Events 与 delegate
       
        public delegate void ActionParamsEventArgs(params object[] args);
        public delegate object ActionReturnParamsEventArgs(params object[] args);
        public delegate object ActionReturnEventArgs();
        public delegate void ActionEventArgs();
        #endregion
    }
}
