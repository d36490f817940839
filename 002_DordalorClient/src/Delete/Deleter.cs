using System;
using System.IO;
using log4net;
using Dordalor.Client.Startup;

namespace Dordalor.Client.Delete
{
    /// <summary>
    /// Removes the state files the client keeps beside its database (sync points, exclusions,
    /// storage endpoints, quotas, layers, policy) in the user's storage, so that a reset database
    /// starts again from the service's state. The machine's global exclusions stay.
    /// </summary>
    public class Deleter : IDeleter, IInitializable
    {
        private static readonly ILog log = LogManager.GetLogger(typeof(Deleter));

        private ServiceLocator serviceLocator;

        public void Initialize(ServiceLocator serviceLocator)
        {
            this.serviceLocator = serviceLocator;
        }

        public void DeleteAllUserXmls()
        {
            var paths = this.serviceLocator.Paths;
            foreach (var path in new[]
                     {
                         paths.SyncPointsPath, paths.UserExclusionsPath,
                         paths.PolicyExclusionsPath, paths.FolderExclusionsPath, paths.StorageEndpointsPath,
                         paths.QuotasPath, paths.RegionalOrchestrationLayersPath, paths.PolicyPath,
                     })
            {
                try
                {
                    if (File.Exists(path))
                    {
                        File.Delete(path);
                    }
                }
                catch (Exception ex) when (ex is IOException || ex is UnauthorizedAccessException)
                {
                    log.Warn("Could not delete " + path, ex);
                }
            }
        }
    }
}
