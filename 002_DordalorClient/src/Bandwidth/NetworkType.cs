/*
 * The four kinds of network the bandwidth code tells apart: public, private, metered and
 * enterprise.
 */
namespace Dordalor.Client.Bandwidth
{
    public enum NetworkType
    {
        Public,
        Private,
        Metered,
        Enterprise
    }
}
