/*
 * Entry point. It sets up logging, then runs the overlay fix only when the first argument equals
 * the expected token. It returns 0 when the fix succeeds and -1 when the fix fails or the
 * arguments are wrong.
 */
using log4net;

namespace Dordalor.Client.Windows.ShellIconsFix
{
    public static class Program
    {
        private const string ARG_VALUE_TO_RUN_FIX = "UPDATE_DORDALOR_ICON_OVERLAYS";

        private const int SUCCESS_RETURN_CODE = 0;
        private const int FAILURE_RETURN_CODE = -1;

        private static int Main(string[] args)
        {
            Logger.Setup();

            // The comparison is exact and case-sensitive, and any arguments after the first are
            // ignored.
            if (args != null && args.Length > 0 && args[0] == ARG_VALUE_TO_RUN_FIX)
            {
                var shellIconsFixer = new ShellIconsFixer(new Shell.ShellIconOverlay());

                if (!shellIconsFixer.FixShellIcons())
                {
                    return FAILURE_RETURN_CODE;
                }

                return SUCCESS_RETURN_CODE;
            }

            LogManager.GetLogger(typeof(Program)).Info("Invalid arguments. First argument should be " + ARG_VALUE_TO_RUN_FIX);
            return FAILURE_RETURN_CODE;
        }
    }
}
