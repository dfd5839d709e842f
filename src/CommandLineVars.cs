namespace RenraRix
{
    /// <summary>
    /// Values read from the command line
    /// </summary>
    public class CommandLineVars
    {
        /// <summary>
        /// Log verbosity, 0 = no log
        /// </summary>
        public byte LogVerbosity = 0;
    }

    /// <summary>
    /// Command line parser
    /// </summary>
    public static class ManageCommandLine
    {
        /// <summary>
        /// Option that sets the log verbosity, e.g. /log:5
        /// </summary>
        public const string OPT_LOG = "/log:";

        /// <summary>
        /// Reads the known options; others, and the program path in args[0], are skipped.
        /// </summary>
        public static void GestCommandLineParams(string[] args, ref CommandLineVars vars)
        {
            foreach (string strArg in args)
            {
                byte bLevel;
                if (strArg.StartsWith(OPT_LOG) && byte.TryParse(strArg.Substring(OPT_LOG.Length), out bLevel))
                    vars.LogVerbosity = bLevel;
            }
        }
    }
}
