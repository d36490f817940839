/*
 * Sets up logging, then runs the overlay fix only when the first argument equals the expected
 * token, and turns the fixer's boolean into exit code 0 or -1. Any other invocation, including one
 * with no arguments, logs the expected argument and exits with -1.
 */
using log4net;

namespace Dordalor.Client.ShellIconsFix
{
    public static class Program
    {
        private const string ARG_VALUE_TO_RUN_FIX = "UPDATE_DORDALOR_ICON_OVERLAYS";
        private const int SUCCESS_RETURN_CODE = 0;
        private const int FAILURE_RETURN_CODE = -1;

        private static int Main(string[] args)
        {
            Logger.Setup();

            // Only args[0] is checked, so any extra arguments are ignored.
            if (args != null && args.Length > 0 && args[0] == ARG_VALUE_TO_RUN_FIX)
            {
                // put icon overlay keys in the right spot in registry so the explorer displays Dordalor icons
                if (!new ShellIconsFixer(new Shell.ShellIconOverlay()).FixShellIcons())
                {
                    return FAILURE_RETURN_CODE;
                }

                return SUCCESS_RETURN_CODE;
            }

            var errorMessage = $"Invalid arguments. First argument should be {ARG_VALUE_TO_RUN_FIX}";
            LogManager.GetLogger(typeof(Program)).Info(errorMessage);
            return FAILURE_RETURN_CODE;
        }
    }
}
