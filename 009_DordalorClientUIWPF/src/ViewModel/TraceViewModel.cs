using System;
using System.IO;
using log4net;
using log4net.Appender;
using log4net.Core;
using log4net.Layout;
using log4net.Repository.Hierarchy;

namespace Dordalor.Client.UI.WPF.ViewModel
{
    /// <summary>
    /// Feeds the trace window: from Start until Dispose, every message the client logs is handed
    /// on, formatted, through LogMessageReceived.
    /// </summary>
    public class TraceViewModel : AppenderSkeleton, ITraceViewModel
    {
        private const string PATTERN = "%date{s} %-5level %logger{1} - %message";
        private readonly UILocator uiLocator;

        public TraceViewModel(UILocator uiLocator)
        {
            this.uiLocator = uiLocator;
            var layout = new PatternLayout { ConversionPattern = PATTERN };
            layout.ActivateOptions();
            Layout = layout;
        }

        public event EventHandler<EventArgs<string>> LogMessageReceived;

        public void Start()
        {
            var root = ((Hierarchy)LogManager.GetRepository()).Root;
            root.AddAppender(this);
            root.Repository.Configured = true;
        }

        protected override void Append(LoggingEvent loggingEvent)
        {
            var writer = new StringWriter();
            RenderLoggingEvent(writer, loggingEvent);
            if (loggingEvent.ExceptionObject != null)
            {
                writer.Write(Environment.NewLine + loggingEvent.ExceptionObject);
            }
            LogMessageReceived?.Invoke(this, new EventArgs<string>(writer.ToString()));
        }

        public void Dispose()
        {
            ((Hierarchy)LogManager.GetRepository()).Root.RemoveAppender(this);
            Close();
        }
    }
}
