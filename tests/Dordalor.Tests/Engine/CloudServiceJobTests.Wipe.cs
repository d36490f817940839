using System.IO;
using System.Linq;
using Dordalor.Client.Sync;
using Xunit;

namespace Dordalor.Tests.Engine
{
    /// <summary>
    /// Remote wipes the cloud service's stand-in asks of this computer: of one sync point's data,
    /// and of the whole computer.
    /// </summary>
    public partial class CloudServiceJobTests
    {
        /// <summary>Maps Team and waits for a file put in the service's folder to arrive.</summary>
        private string MapTeamWithAFile()
        {
            var local = MapTeam();
            File.WriteAllText(Cloud("secret.txt"), "secret");
            WaitFor(() => File.Exists(Path.Combine(local, "secret.txt")), "the download");
            return local;
        }

        [Fact]
        public void ASyncPointTheServiceAsksThisComputerToWipeIsEmptiedHereAndUnmappedAndStaysInTheCloud()
        {
            var local = MapTeamWithAFile();
            var team = serviceLocator.Sync.SyncPointSet.Single(sp => sp.Name == "Team");

            service.RequestWipe(serviceLocator.Settings.RegistrySettings.MachineId, team.Id.Id);

            // The unmapping, put to the service first, acknowledges the wipe.
            WaitFor(() => serviceLocator.Sync.SyncPointSet.GetById(team.Id).State == SyncPointState.Unmapped, "the unmapping");
            Assert.Empty(service.Store.State.Wipes);
            Assert.Empty(Directory.GetFileSystemEntries(local));
            Assert.Equal("secret", File.ReadAllText(Cloud("secret.txt")));
        }

        [Fact]
        public void AComputerTheServiceAsksToWipeIsWipedAndAcknowledgesItsWipe()
        {
            var local = MapTeamWithAFile();

            service.RequestWipe(serviceLocator.Settings.RegistrySettings.MachineId);

            // The acknowledgement ends the request and the computer's registration.
            WaitFor(() => service.Store.State.Machines.Count == 0, "the wipe's acknowledgement");
            Assert.Empty(service.Store.State.Wipes);
            Assert.Empty(Directory.GetFileSystemEntries(local));
            Assert.Equal("secret", File.ReadAllText(Cloud("secret.txt")));
        }
    }
}
