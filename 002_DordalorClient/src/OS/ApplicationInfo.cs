namespace Dordalor.Client.OS
{
    /// <summary>
    /// A running program: its name, process id and executable.
    /// </summary>
    public class ApplicationInfo
    {
        public ApplicationInfo(string name, int processId, string executable)
        {
            Name = name;
            ProcessId = processId;
            Executable = executable;
        }

        public string Name { get; }

        public int ProcessId { get; }

        public string Executable { get; }

        public override string ToString() => $"{Name}:{ProcessId}";
    }
}
