/*
 * Keeps the set of pending upgrades in memory and lets callers check it and mark upgrades done.
 * Initialize must run before StartState, which loads the set from the data store on the IO fiber.
 * Completions are also written on the fiber.
 */
using System.Collections.Immutable;
using Dordalor.Client.IO;
using Dordalor.Client.Startup;

namespace Dordalor.Client.Upgrade
{
    public class UpgradeTracker : IUpgradeTracker, IInitializable
    {
        /// <summary>
        /// Immutable, so a reassignment swaps in a whole new snapshot; the lock-free
        /// IsUpgradeNeeded sees either the old set or the new one.
        /// </summary>
        ImmutableHashSet<UpgradeNeeded> upgrades = ImmutableHashSet<UpgradeNeeded>.Empty;
        ServiceLocator serviceLocator;

        public void Initialize(ServiceLocator serviceLocator)
        {
            this.serviceLocator = serviceLocator;
        }

        public void StartState()
        {
            serviceLocator.IO.Fiber.LockAndRun(nameof(StartState), () =>
                upgrades = serviceLocator.IO.DataStore.GetAllUpgradesNeeded().ToImmutableHashSet());
        }

        public bool IsUpgradeNeeded(UpgradeNeeded upgrade)
        {
            return upgrades.Contains(upgrade);
        }

        public void SetUpgradeComplete(UpgradeNeeded upgrade)
        {
            serviceLocator.IO.Fiber.LockAndRun(nameof(SetUpgradeComplete), () =>
            {
                // Skips the store write for an upgrade that is unknown or already done, so
                // repeated calls do nothing.
                if (!upgrades.Contains(upgrade))
                    return;

                using (var dsm = serviceLocator.IO.DataStore.GetModifier())
                {
                    dsm.SetUpgradeComplete(upgrade);
                    dsm.Commit();
                }

                // Removed only after Commit returns; if the commit throws, the upgrade stays
                // marked as needed.
                upgrades = upgrades.Remove(upgrade);
            });
        }
    }
}
