// Stand-in for the outside AntiDebugger library: a plain stand-in with the members 003's
// App.TryStartingAntiDebugger calls. The library cannot be had; these do nothing, so the
// program runs as it would where no debugger or harmful program is found.
namespace AntiDebugger
{
    public class Defender
    {
        public void StartDefender(object options)
        {
        }
    }

    public static class Scanner
    {
        public static void ScanForHarmfulAppsAndKill()
        {
        }
    }
}
