/*
 * Catches unhandled exceptions for the whole app domain, logs them, writes a crash report to a
 * file and, when the runtime is terminating, kills the process, first relaunching the executable
 * if the crash comes late enough. Initialize must run before Start, because it sets errorPath,
 * which Start uses to log and delete a report left by an earlier run. CrashApplication throws a
 * chosen exception on a pool thread and queues a watchdog that can relaunch and kill the process
 * itself. The restarted flag is shared by Restart and the watchdog, so a watchdog stops once a
 * restart has begun.
 */
namespace Dordalor.Client
{
    using System;
    using System.Diagnostics;
    using System.Linq;
    using System.Reflection;
    using System.Text;
    using System.Threading;
    using System.IO;

    using log4net;
    
    using Dordalor.Client.Startup;

    public class CrashHandler : ICrashHandler, IInitializable, IStartable
    {
        public Mutex Mutex { get; set; }

        /// <summary>
        /// 0 until a restart begins, then 1; read with VolatileRead and claimed with
        /// CompareExchange by the watchdog.
        /// </summary>
        private int restarted;
        /// <summary>
        /// Set at construction to three minutes ahead; a terminating crash one minute after start
        /// kills the process without relaunching it.
        /// </summary>
        private DateTime restartTime = DateTime.Now.AddMinutes(3);
        private string errorPath;

        public virtual void Initialize(ServiceLocator serviceLocator)
        {
            errorPath = serviceLocator.Paths.ErrorPath;

            // Once subscribed, the handler runs for unhandled exceptions on any thread in the
            // domain.
            AppDomain.CurrentDomain.UnhandledException +=
                UnhandledExceptionHandler;
            log.InfoFormat("Newly created crash.awf path {0}", errorPath);
        }

        public void Start()
        {
            // Read or delete failures are swallowed so that startup carries on.
            try
            {
                if (File.Exists(errorPath))
                {
                    
                    var errors = File.ReadAllText(errorPath);
                    log.ErrorFormat("Found file with old crash information, old crash: {0}", errors);
                    File.Delete(errorPath);
                }
            }
            catch 
            {
            }
        }

        public void CrashApplication<TException>() where TException : Exception, IShouldRestartOnCrash, new()
        {
            // An exception left unhandled on a pool thread reaches UnhandledExceptionHandler with
            // IsTerminating true.
            ThreadPool.QueueUserWorkItem(
                s =>
                {
                    throw new TException();
                });
            // Queues the private watchdog overload with a deadline seven seconds ahead, in UTC.
            ThreadPool.QueueUserWorkItem(CrashApplication<TException>, DateTime.UtcNow.AddSeconds(7));
        }

        protected static ILog log = LogManager.GetLogger(typeof(CrashHandler));


        public virtual void UnhandledExceptionHandler(object sender, UnhandledExceptionEventArgs args)
        {
            // A relaunch is tried only when the process is going down and restartTime has passed;
            // a failed relaunch is logged and reporting goes on.
            if (args.IsTerminating && DateTime.Now >= restartTime)
            {
                try
                {
                    Restart();
                }
                catch (Exception e)
                {
                    log.Warn("Failed on restart", e);
                }
            }

            Exception exception = args.ExceptionObject as Exception;

            string senderInfo = null;
            if (sender == null)
            {
                sender = "NULL";
            }
            else
            {
                // ToString on an arbitrary sender may throw; the error text takes the place of the
                // sender description.
                try
                {
                    senderInfo = string.Format("Sender: {0}, Sender Type: {1}", sender.ToString(), sender.GetType().FullName);
                }
                catch (Exception e)
                {
                    senderInfo = e.Message + ". Exception occured when executing sender.ToString()";
                }
            }

            string criticalError = null;
            if (exception != null)
            {
                var lograw = new StringBuilder(string.Format("{0}. Terminating: {1}", senderInfo, args.IsTerminating));
                if(exception is ObjectDisposedException)
                {
                    lograw.AppendFormat(". ODE source: {0}", ((ObjectDisposedException)exception).Source);
                }
                // Each Exception.Data entry is appended as ", key: value" so that context attached
                // to the exception reaches the log.
                foreach (object key in exception.Data.Keys)
                {
                    lograw.AppendFormat(", {0}: {1}", key.ToString(), exception.Data[key]);
                }
                log.Fatal(lograw.ToString(), exception);
                criticalError = string.Format("{0}\n Exception: {1} - {2}", lograw, exception.GetType().FullName, exception.ToString());
            }
            else if (args.ExceptionObject != null)
            {
                string raw;
                try
                {
                    raw = args.ExceptionObject.ToString();
                }
                catch (Exception e)
                {
                    raw = e.Message + ". Exception occured when executing args.ExceptionObject.ToString()";
                }
                criticalError = string.Format(
                    "{0}. Terminating: {1}. Exception raw details: {2}",
                    senderInfo,
                    args.IsTerminating,
                    raw.ToString());
                log.Fatal(criticalError);
            }
            else
            {
                criticalError = string.Format("{0}. Terminating: {1}", senderInfo, args.IsTerminating);
                log.Fatal(criticalError);
            }

            // The report is written only for terminating crashes, so the next Start can log it;
            // Kill runs even when the write fails.
            if (args.IsTerminating)
            {
                try
                {
                    File.WriteAllText(errorPath, criticalError);
                }
                catch
                {
                }
                
                Process.GetCurrentProcess().Kill();
            }
        }

        /// <summary>
        /// Watchdog run on a pool thread. Called with a deadline seven seconds ahead, it sleeps one
        /// second; the deadline has not passed, so unless a restart has begun it claims the flag,
        /// relaunches and kills the process. Once the deadline is past it requeues itself and
        /// throws TException instead.
        /// </summary>
        private void CrashApplication<TException>(object state) where TException : Exception, IShouldRestartOnCrash, new()
        {
            Thread.Sleep(1000);
            if (1 == Thread.VolatileRead(ref restarted))
            {
                //ok restarted already 
                return;
            }
            if ((DateTime)state < DateTime.UtcNow)
            {
                ThreadPool.QueueUserWorkItem(CrashApplication<TException>, state);
                log.WarnFormat("Crashing App by {0}", typeof(TException).FullName);
                throw new TException();
            }
            // Only the thread that changes the flag from 0 to 1 performs the relaunch.
            if (Interlocked.CompareExchange(ref restarted, 1, 0) == 0)
            {
                log.WarnFormat("Restating not responding App by {0}", typeof(TException).FullName);
                Restart();
                Process.GetCurrentProcess().Kill();
            }
        }

        private void Restart()
        {
            // The flag is set first so that any watchdog still queued returns without acting.
            restarted = 1;
            if (Mutex != null)
            {
                // The mutex is released before the new process starts, so that process can acquire
                // it.
                Mutex.ReleaseMutex();
            }
            var args = Environment.GetCommandLineArgs().ToList();
            string exeLocation = Assembly.GetEntryAssembly().Location;
            if (args.Count > 0)
            {
                // The first command-line element is the executable path, which is removed so that
                // only the arguments are passed on.
                args.RemoveAt(0);
            }
            for (int i = 0; i < args.Count; i++)
            { 
                args[i] = string.Format("{0}", args[i]);
            }

            // The remaining arguments are joined with single spaces through the Join extension.
            Process.Start(exeLocation, args.Join(" "));
        }
    }
}
