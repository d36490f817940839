/*
 * Three dialog width choices with explicit values 0 to 2.
 */
namespace Dordalor.Client.UI.WPF.ViewModel
{
    public enum DialogWidth
    {
        AutoWidth = 0,
        Normal = 1,
        Wide = 2,
    }
}
