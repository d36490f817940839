/*
 * Combines a node's own favorite state with its parent's: a favorited or inherited parent makes
 * the child Inherited, and otherwise only an explicit Favorited survives. For example, a Favorited
 * child under a None parent stays Favorited, while an Inherited child under a None parent becomes
 * None.
 */
using System.Diagnostics.CodeAnalysis;
using System.Runtime.CompilerServices;

namespace Dordalor.Client.Cache
{
    public static class FavoriteEx
    {
        [MethodImpl(MethodImplOptions.AggressiveInlining)] 
        public static bool IsFavoritedOrInherited(this Favorite favorite)
        {
            return favorite == Favorite.Favorited || favorite == Favorite.Inherited;
        }

        [SuppressMessage("ReSharper", "SuggestBaseTypeForParameter")]
        public static Favorite OrInherited(this Favorite favoriteState, Favorite parentFavoreitState)
        {
            return parentFavoreitState.IsFavoritedOrInherited() ? Favorite.Inherited :
                (favoriteState == Favorite.Favorited ? Favorite.Favorited : Favorite.None);
        }
    }
}
