/*
 * Ownership filter values, with Unknown as the zero default.
 */
namespace Dordalor.Client.UI.WPF.ViewModel
{
    public enum SharedOptionEnum
    {
        Unknown = 0,
        All = 1,
        OwnedByMe = 2,
        OwnedByOthers = 3
    }
}
