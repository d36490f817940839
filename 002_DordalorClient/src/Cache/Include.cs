namespace Dordalor.Client.Cache
{
    /// <summary>
    /// Argument names and log/exception texts used by SyncPath and SyncStateEx.
    /// </summary>
    internal static class Include
    {
        internal static class ArgumentNullException
        {
            public const string OriginalName = "originalName";
        }

        internal static class ArgumentException
        {
            public const string OriginalNameValueCannotContainDirectorySeparatorValue =
                "originalName value cannot contain a directory separator";
        }

        internal static class Log
        {
            public const string CouldNotGetFullPathFor = "Could not get full path for ";
        }

        /// <summary>
        /// Inside Include this name hides the System namespace, so code here must write
        /// global::System to reach it. ArgumentNullException and ArgumentException hide their types
        /// the same way.
        /// </summary>
        internal static class System
        {
            public const string syncState = "syncState";

            /// <summary>
            /// Takes five format arguments.
            /// </summary>
            public const string CurrentStateMustBeOneOfTheStatesOnStateLoweCase =
                "Current state must be one of the states {0}, {1}, {2}, {3}, {4}";
        }
    }
}

namespace g
{
    /// <summary>
    /// Argument name and log texts used by Dordalor.Client.Cache.SyncPath.
    /// </summary>
    internal static class Signin3
    {
        public const string Path = "path";

        public const string Path_parameter_is_empty_string_ = "Path parameter is empty string.";

        /// <summary>
        /// Takes three format arguments: the parameter name, the parent, and the stack trace.
        /// </summary>
        public const string ParameterWarnIsEmptyStringStackTrace = "Parameter {0} is empty string (parent {1}). Stack trace: {2}";
    }
}
