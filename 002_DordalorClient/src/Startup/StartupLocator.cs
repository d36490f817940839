/*
 * Gathers startup objects into one sequence; Objects yields only the Resumer, even when it is
 * null.
 */
using System.Collections;

namespace Dordalor.Client.Startup
{
    public class StartupLocator
    {
        public IResumer Resumer { get; set; }
        public IEnumerable Objects
        {
            get
            {
                yield return Resumer;
            }
        }
    }
}
