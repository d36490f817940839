/*
 * Blocking waits that throw the task's own exception instead of the AggregateException from Wait;
 * a canceled task throws a new OperationCanceledException.
 */
using System;
using System.Runtime.Versioning;
using System.Threading.Tasks;

namespace Dordalor.Client.Drive
{
    internal static class TaskEx
    {
        public static T WaitAndThrow<T>(this Task<T> task)
        {
            WaitAndThrow((Task)task);
            // The wait above has already thrown on failure, so Result only reads the value.
            return task.Result;
        }

        public static void WaitAndThrow(this Task task)
        {
            try
            {
                task.Wait();
            }
            catch (AggregateException ex)
            {
                if (task.IsCanceled)
                    throw new OperationCanceledException();
                throw ex.InnerException!;
            }
        }
    }
}
