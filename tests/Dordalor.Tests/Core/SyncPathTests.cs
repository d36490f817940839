using System.IO;
using Dordalor.Client.Cache;
using Xunit;

namespace Dordalor.Tests.Core
{
    public class SyncPathTests
    {
        private static readonly string Root = Path.GetPathRoot(Path.GetTempPath());

        private static SyncPath P(params string[] parts)
        {
            return new SyncPath(Path.Combine(Root, Path.Combine(parts)));
        }

        [Fact]
        public void Paths_compare_ignoring_case_and_a_trailing_separator()
        {
            // The trailing separator is part of the parsed string, yet the path compares equal to
            // the one without it.
            var parsed = new SyncPath(Path.Combine(Root, "Data", "Docs") + Path.DirectorySeparatorChar);

            Assert.Equal(P("data", "DOCS"), parsed);
            // Equal paths must also hash alike, or they would fail to match as dictionary or set
            // keys.
            Assert.Equal(P("data", "DOCS").GetHashCode(), parsed.GetHashCode());
            Assert.NotEqual(P("data", "Doc"), parsed);
        }

        [Fact]
        public void A_path_is_within_itself_and_its_ancestors_only()
        {
            var docs = P("data", "Docs");

            Assert.True(P("data", "docs", "a", "b.txt").IsContainedWithin(docs));
            Assert.True(docs.IsContainedWithin(docs));
            // Containment is by whole names, not by string prefix: "Docs2" is outside "Docs".
            Assert.False(P("data", "Docs2", "b.txt").IsContainedWithin(docs));
            // An ancestor is not within its descendant.
            Assert.False(P("data").IsContainedWithin(docs));
        }

        [Fact]
        public void Appending_a_name_gives_the_parsed_path_and_its_depth()
        {
            var appended = P("data").Append("Docs").Append("b.txt");

            Assert.Equal(P("data", "Docs", "b.txt"), appended);
            Assert.Equal(P("data", "Docs"), appended.ParentSyncPath);
            // The original case of each appended name is kept, even though comparisons ignore
            // case.
            Assert.Equal(Path.Combine(Root, "data", "Docs", "b.txt"), appended.CalculateOriginalPath());
            // Each appended name adds one level: two appends give the parent's depth plus 2.
            Assert.Equal(P("data").DepthLevel + 2, appended.DepthLevel);
        }
    }
}
