/*
 * Holds the texts and the file list for a notice about files held open by processes. The
 * constructor rejects null inputs and groups the file/process pairs by process name. Groups are
 * ordered by process name, and the file names within each group are sorted. The result is built
 * once as arrays and exposed read-only for binding.
 */
namespace Dordalor.Client.UI.WPF.ViewModel
{
    using System;
    using System.Collections.Generic;
    using System.Linq;

    public class NotifyOpenFilesWindowViewModel
    {
        public NotifyOpenFilesWindowViewModel(string title, string userMessage, string buttonOkText, IEnumerable<FileAndProcess> filesAndProcesses)
        {
            this.Title = title ?? throw new ArgumentNullException(nameof(title));
            this.UserMessage = userMessage ?? throw new ArgumentNullException(nameof(userMessage));
            this.ButtonOkText = buttonOkText ?? throw new ArgumentNullException(nameof(buttonOkText));
            // Checked separately because the sequence is not stored directly and would otherwise
            // fail later inside the LINQ query.
            if (filesAndProcesses == null) { throw new ArgumentNullException(nameof(filesAndProcesses)); }

            // Sorting before GroupBy keeps groups in alphabetical order, since GroupBy yields
            // groups in order of first occurrence. For example, pairs (b, x), (a, z), (a, y)
            // become groups a: [y, z] and b: [x].
            this.ProcessesList = filesAndProcesses
                .OrderBy(fileAndProcess => fileAndProcess.ProcessName)
                .GroupBy(fileAndProcess => fileAndProcess.ProcessName,
                         fileAndProcess => fileAndProcess.FileName, (processName, files) => new FilesByProcess(processName, files.OrderBy(fileName => fileName).ToArray()))
                .ToArray();
        }

        public string Title { get; }
        public string UserMessage { get; }
        public string ButtonOkText { get; }
        public IEnumerable<FilesByProcess> ProcessesList { get; }

        /// <summary>
        /// One row of the notice: a process name with the sorted names of the files it holds open.
        /// </summary>
        public class FilesByProcess
        {
            public FilesByProcess(string processName, IEnumerable<string> fileNames)
            {
                this.ProcessName = processName;
                this.FileNames = fileNames;
            }
            public string ProcessName { get; }
            public IEnumerable<string> FileNames { get; }
        }
    }
}
