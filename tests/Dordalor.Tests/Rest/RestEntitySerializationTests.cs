using System;
using System.IO;
using System.Linq;
using System.Text;
using Dordalor.Client;
using Dordalor.Client.Rest;
using Dordalor.Client.Serializers;
using Xunit;
using SerializedSync = Dordalor.Client.Sync.Serialized;
using File = Dordalor.Client.Rest.File;

namespace Dordalor.Tests.Rest
{
    /// <summary>
    /// The XML the client sends to and reads from the service: entities written with
    /// XmlRestEntitySerializer and read back by their own readers.
    /// </summary>
    public class RestEntitySerializationTests
    {
        private readonly XmlRestEntitySerializer serializer = new XmlRestEntitySerializer();

        /// <summary>
        /// Rewinds after writing; without it the reader would start at the end and see nothing.
        /// </summary>
        private T RoundTrip<T>(Action<Stream> write, Func<System.Xml.XmlReader, T> read) where T : class
        {
            var stream = new MemoryStream();
            write(stream);
            stream.Position = 0;
            return serializer.Deserialize(stream, read);
        }

        private static Stream Xml(string xml)
        {
            return new MemoryStream(Encoding.UTF8.GetBytes(xml));
        }

        [Fact]
        public void AnArrayOfNestedEntitiesIsReadBackByItsReader()
        {
            var folders = new[]
            {
                new Folder
                {
                    SyncpointId = 7, FolderId = 70, Name = "Docs", Status = FolderStatus.Added,
                    Files = new[] { new File { FileId = 701, Filename = "a.txt", Length = 5, Status = FileStatus.Updated } },
                    Folders = new[] { new Folder { FolderId = 71, Name = "Sub" } },
                },
                new Folder { SyncpointId = 7, FolderId = 80, Name = "Empty" },
            };

            // The root name is given explicitly, and ReadFolders reads the nested files and
            // folders too.
            var read = RoundTrip(s => serializer.Serialize(s, folders, "ArrayOfFolder"), Folder.ReadFolders);

            Assert.Equal(new[] { 70L, 80L }, read.Select(f => f.FolderId));
            Assert.Equal(FolderStatus.Added, read[0].Status);
            Assert.Equal("a.txt", read[0].Files.Single().Filename);
            Assert.Equal(FileStatus.Updated, read[0].Files.Single().Status);
            Assert.Equal("Sub", read[0].Folders.Single().Name);
            // A folder sent without files reads back with null, not an empty array.
            Assert.Null(read[1].Files);
        }

        [Fact]
        public void UnknownElementsAreSkippedAndEmptyStringsAreNotSent()
        {
            // The unknown element is skipped whole, so the Id 99 nested in it does not replace 12.
            var read = serializer.Deserialize(Xml(
                "<SyncPoint><Unknown><Id>99</Id></Unknown><Id>12</Id><Name>Team</Name>" +
                "<StorageEndpointId>0b7e1d0c-7f2e-4f44-9d39-1e2b5a6d7c80</StorageEndpointId>" +
                "<ParentId></ParentId><Type>MyDocuments</Type></SyncPoint>"), r => new SyncPoint(r));

            Assert.Equal(12L, read.Id);
            Assert.Equal("Team", read.Name);
            Assert.Equal(new Guid("0b7e1d0c-7f2e-4f44-9d39-1e2b5a6d7c80"), read.StorageEndpointId);
            // An empty element reads as null.
            Assert.Null(read.ParentId);
            Assert.Equal(SyncPointType.MyDocuments, read.Type);

            var written = new MemoryStream();
            // An empty string is left out like a null one: neither LastName nor EmailAddress is
            // written.
            serializer.Serialize(written, new User { FirstName = "Ann", LastName = "" });
            var xml = Encoding.UTF8.GetString(written.ToArray());
            Assert.Contains("<FirstName>Ann</FirstName>", xml);
            Assert.DoesNotContain("LastName", xml);
            Assert.DoesNotContain("EmailAddress", xml);
        }

        [Fact]
        public void AGroupSearchReplyIsReadWithItsTotalsAndGroups()
        {
            var result = serializer.Deserialize(Xml(
                "<GroupSearchResult><UnfiteredTotal>12</UnfiteredTotal><FilteredTotal>2</FilteredTotal><Entities>" +
                "<GroupResult><Id>1</Id><Name>Sales</Name><MembersCount>4</MembersCount></GroupResult>" +
                "<GroupResult><Id>2</Id><Name>Legal</Name><MembersCount></MembersCount></GroupResult>" +
                "</Entities></GroupSearchResult>"), r => new GroupSearchResult(r));

            // UnfiteredTotal is the element name as it comes, spelling included.
            Assert.Equal(12, result.UnfiteredTotal);
            Assert.Equal(2, result.FilteredTotal);
            Assert.Equal(new[] { "Sales", "Legal" }, result.Entities.Select(g => g.Name));
            Assert.Equal(4, result.Entities[0].MembersCount);
            // An empty MembersCount reads as null.
            Assert.Null(result.Entities[1].MembersCount);
        }

        [Fact]
        public void EnumListsAreCombinedAndUnknownNamesFallBackToTheDefault()
        {
            // Space-separated names are combined as flags; Bogus is dropped rather than failing
            // the read, and an absent MaximumLength stays null.
            var complexity = serializer.Deserialize(Xml(
                "<StoragePasswordComplexity><Options>Lower Upper Bogus</Options><MinimumLength>8</MinimumLength></StoragePasswordComplexity>"),
                r => new StoragePasswordComplexity(r));
            Assert.Equal(PasswordComplexityOptions.Lower | PasswordComplexityOptions.Upper, complexity.Options);
            Assert.Equal(8, complexity.MinimumLength);
            Assert.Null(complexity.MaximumLength);

            var unknown = serializer.Deserialize(Xml("<File><Status>Vanished</Status></File>"), r => new File(r));
            // An unknown name falls back to the enum's default.
            Assert.Equal(default(FileStatus), unknown.Status);
        }

        [Fact]
        public void APasswordIsSentAsCharacterEntitiesAndReadBackAsASecureString()
        {
            var user = new User { EmailAddress = "a@b.c", Password = "p<&>w".ConvertStringToSecureString() };
            var stream = new MemoryStream();
            serializer.Serialize(stream, new[] { user }, "ArrayOfUser");
            var xml = Encoding.UTF8.GetString(stream.ToArray());
            Assert.DoesNotContain("p<&>w", xml);
            // Each character goes out as a hexadecimal character reference, p as &#x70;, so the
            // plain text never appears.
            Assert.Contains("&#x70;", xml);

            stream.Position = 0;
            var read = serializer.Deserialize(stream, User.ReadUsers).Single();
            Assert.Equal("a@b.c", read.EmailAddress);
            Assert.Equal("p<&>w", new string(read.Password.EnumerateChars().ToArray()));
            // The password is read back as a read-only SecureString.
            Assert.True(read.Password.IsReadOnly());
        }

        [Fact]
        public void StoredSyncPointsRoundTripThroughTheGeneratedSerializer()
        {
            var syncPoints = new[]
            {
                new SyncPoint
                {
                    Id = 5, ParentId = 4, Name = "Shared", Type = SyncPointType.Custom, Permission = SharingPermission.ReadOnly,
                    StorageEndpointId = Guid.NewGuid(), OwnerId = Guid.NewGuid(), RegionalOrchestrationLayerId = 2,
                    StoragePasswordComplexity = new StoragePasswordComplexity { Options = PasswordComplexityOptions.Number, MinimumLength = 6, MaximumLength = 20 },
                },
            };
            // The serializer class generated for stored sync points, as against the reflection one
            // used for quotas below.
            var generated = new SerializedSync.ArrayOfSyncPointSerializer();
            var stream = new MemoryStream();
            generated.Serialize(stream, syncPoints);
            stream.Position = 0;
            var readSyncPoint = ((SyncPoint[])generated.Deserialize(stream)).Single();
            Assert.Equal(4L, readSyncPoint.ParentId);
            Assert.Equal(syncPoints[0].StorageEndpointId, readSyncPoint.StorageEndpointId);
            Assert.Equal(syncPoints[0].OwnerId, readSyncPoint.OwnerId);
            Assert.Equal(SharingPermission.ReadOnly, readSyncPoint.Permission);
            Assert.Equal(20, readSyncPoint.StoragePasswordComplexity.MaximumLength);
        }

        [Fact]
        public void StoredQuotasRoundTripThroughTheReflectionSerializer()
        {
            var quotas = new[] { new SerializedSync.Quota { ActiveBytes = 10, StorageEndpointId = Guid.NewGuid(), QuotaOwnership = QuotaOwnership.Shared } };
            // Built by reflection from the type, unlike the generated sync point serializer.
            var quotaSerializer = new XmlSerializer<SerializedSync.Quota[]>();
            var stream = new MemoryStream();
            quotaSerializer.Serialize(stream, quotas);
            stream.Position = 0;
            var readQuota = quotaSerializer.Deserialize(stream).Single();
            Assert.Equal(10L, readQuota.ActiveBytes);
            Assert.Equal(quotas[0].StorageEndpointId, readQuota.StorageEndpointId);
            Assert.Equal(QuotaOwnership.Shared, readQuota.QuotaOwnership);
        }
    }
}
