/*
 * A read-only wrapper that exposes the sync point name and path of a NestedSyncPointInfo as
 * properties, reading them from the wrapped info on each access.
 */
using static Dordalor.Client.MigrateNestedSyncPoints;

namespace Dordalor.Client.UI.WPF.Model
{
    public class NestedSyncPointInfoModel
    {
        private readonly NestedSyncPointInfo info;

        public NestedSyncPointInfoModel(NestedSyncPointInfo info)
        {
            this.info = info;
        }

        public string Name
        {
            get { return this.info.SyncPointName; }
        }

        public string Path
        {
            get { return this.info.Path; }
        }
    }
}
