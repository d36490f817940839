/*
 * Stateless marker object whose ToString gives a fixed description.
 */
namespace Dordalor.Client
{
    public class Rescan
    {
        public override string ToString()
        {
            return "Requested Full Rescan";
        }
    }
}
