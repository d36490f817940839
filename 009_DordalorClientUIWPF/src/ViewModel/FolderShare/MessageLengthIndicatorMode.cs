/*
 * Three indicator states, declared in the order Normal, Warning, Alert.
 */
namespace Dordalor.Client.UI.WPF.ViewModel.FolderShare
{
    public enum MessageLengthIndicatorMode
    {
        Normal,
        Warning,
        Alert
    }
}
