using System;
using System.Net;
using System.Reflection;


namespace Dordalor.Client
{
    /// <summary>
    /// Work around for calling WebHeaderCollection.AddWithoutValidate. In general, 
    /// linking against anon-public methods is a no-no, and code will even fail in MonoTouch
    /// due to differences in the way the internal code is linked against.
    /// </summary>
    public static class WebHeaderCollection_Workaround
    {

        private static readonly MethodInfo AddWithoutValidate;

        static WebHeaderCollection_Workaround()
        {
            AddWithoutValidate = typeof( WebHeaderCollection ).GetMethod( "AddWithoutValidate", BindingFlags.NonPublic | BindingFlags.Instance );
        }

        public static void AddWithoutValidate_Workaround( this WebHeaderCollection webHeaderCollection, string headerName, string headerValue )
        {
            // The lookup can find nothing on runtimes without this internal method, and then every
            // call throws instead of adding the header.
            if( null != AddWithoutValidate )
            {
                try
                {
                    AddWithoutValidate.Invoke( webHeaderCollection, new object[] { headerName, headerValue } );
                }
                catch( TargetInvocationException ex )
                {
                    // Rethrows the real cause rather than the reflection wrapper, so callers see
                    // the same exception as from a direct call, though the original stack trace is
                    // lost.
                    throw ex.InnerException;
                }
            }
            else
            {
                throw new InvalidOperationException( "WebHeaderCollection doesn't support AddWithoutValidate" );
            }
        }
    }
}
