/*
 * Byte-sized favorite state: none, set directly, or inherited; None is zero, so a default value
 * means not favorited.
 */
namespace Dordalor.Client.Cache
{
    public enum Favorite : byte
    {
        None = 0,
        Favorited = 1,
        Inherited = 2
    }
}
