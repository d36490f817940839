/*
 * Extends the framework Win32Exception so it can be built from the Win32Error enum, taking the
 * message from a framework exception created for that code.
 */
namespace Dordalor.Client
{
    using System.Runtime.InteropServices;
    using Dordalor.Client.Drive.Interop;

    public class Win32Exception : System.ComponentModel.Win32Exception
    {
        /// <summary>
        /// Reads the last error recorded by the marshaller, which is meaningful only directly after
        /// a platform call that sets it.
        /// </summary>
        public static Win32Error GetLastWin32Error()
        {
            return (Win32Error)Marshal.GetLastWin32Error();
        }

        public Win32Exception(Win32Error error) : base(GetMessage(error))
        {
        }

        public Win32Exception(int error) : base(error)
        {
        }

        public Win32Exception(int error, string message) : base(error, message)
        {
        }

        private static string GetMessage(Win32Error error)
        {
            var exception = new System.ComponentModel.Win32Exception((int)error);
            return exception.Message;
        }
    }
}
