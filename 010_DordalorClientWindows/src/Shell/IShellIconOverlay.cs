/*
 * Initializable service that tells whether shell overlay icons need a fix and computes a position
 * from a list of key names.
 */
using System.Collections.Generic;
using Dordalor.Client.Startup;

namespace Dordalor.Client.Windows.Shell
{
    public interface IShellIconOverlay
         : IInitializable
     {
         bool IsShellIconsFixNeeded();
         int GetLastDordalorIconPlace(IReadOnlyList<string> keyNames);
     }
}
