/*
 * Shell icon overlay service initialized at startup; it reports whether an icon fix is needed, and
 * the Error result comes with a message through the out parameter.
 */
namespace Dordalor.Client.Shell {
    public enum ShellIconFixRequiredResult{
        True,
        False,
        Error
    }

    public interface IShellIconOverlay : Startup.IInitializable {
        ShellIconFixRequiredResult IsShellIconsFixRequired(out string error);

        bool TryGetLastDordalorIconPlace(System.Collections.Generic.IReadOnlyList<string> keyNames, out System.Nullable<int> placeIndex);
    }
}
