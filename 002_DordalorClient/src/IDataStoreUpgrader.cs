using System.Data;

namespace Dordalor.Client {
    /// <summary>
    /// Defines contract for upgrading the data store.
    /// </summary>
    public interface IDataStoreUpgrader {
        /// <summary>
        /// Upgrades data store.
        /// </summary>
        /// <param name="connection">IDbConnection object to call database.</param>
        void Upgrade(IDbConnection connection);
    }
}
