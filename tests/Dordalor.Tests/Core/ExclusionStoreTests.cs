using System.IO;
using System.Linq;
using Dordalor.Client.Exclude;
using Xunit;
using Serialized = Dordalor.Client.Exclude.Serialized;

namespace Dordalor.Tests.Core
{
    /// <summary>
    /// The user's exclusions are kept in a file between runs, removed ones marked Deleted until
    /// their files are restored.
    /// </summary>
    public class ExclusionStoreTests
    {
        [Fact]
        public void Stored_exclusions_read_back_with_their_state()
        {
            var serializer = new Serialized.ArrayOfExclusionSerializer();
            var stored = new[]
            {
                new Serialized.Exclusion { Id = 4, ExclusionType = ExclusionType.FilesOfSameType, Pattern = "tmp" },
                new Serialized.Exclusion { Id = 5, ExclusionType = ExclusionType.Regex, Pattern = @".*\.bak$" }
            };
            // Only the second exclusion is marked Deleted. The first keeps its default state and
            // reads back as "Default".
            stored[1].ExclusionState = Serialized.Exclusion.State.Deleted;

            var stream = new MemoryStream();
            serializer.Serialize(stream, stored);
            // The stream must be rewound, because the deserializer reads from the current
            // position, which is at the end after writing.
            stream.Position = 0;
            var read = (Serialized.Exclusion[])serializer.Deserialize(stream);

            Assert.Equal(new[] { "4 FilesOfSameType tmp Default", @"5 Regex .*\.bak$ Deleted" },
                read.Select(e => $"{e.Id} {e.ExclusionType} {e.Pattern} {e.ExclusionState}").ToArray());
        }
    }
}
