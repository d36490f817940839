using System.IO;
using System.Linq;
using Dordalor.Client.Cache;
using Dordalor.Client.Exclude;
using Xunit;
using Serialized = Dordalor.Client.Exclude.Serialized;

namespace Dordalor.Tests.Core
{
    public class ExclusionTests
    {
        /// <summary>
        /// Built from the temp path's own root, so the paths are absolute on any platform.
        /// </summary>
        private static readonly string Root = Path.Combine(Path.GetPathRoot(Path.GetTempPath()), "sync");

        private static SyncPath P(params string[] parts)
        {
            return new SyncPath(Path.Combine(Root, Path.Combine(parts)));
        }

        [Fact]
        public void A_folder_exclusion_covers_the_folder_and_its_content_but_not_a_namesake()
        {
            var exclusion = new DirectoryExclusion(null, 1, false, P("Music").CalculateOriginalPath());

            // Names match ignoring case. The folder itself is covered only when the path is given
            // as a directory.
            Assert.True(exclusion.Excludes(P("music"), true));
            Assert.True(exclusion.Excludes(P("Music", "a", "song.mp3"), false));
            Assert.False(exclusion.Excludes(P("Music"), false));
            // "Music2" starts with the same letters but is a different name, so it is not covered.
            Assert.False(exclusion.Excludes(P("Music2", "song.mp3"), false));
        }

        [Fact]
        public void Name_and_type_exclusions_match_the_last_name_only()
        {
            // The separator before ".*" ties the pattern to a whole last name. A hidden parent
            // folder with a visible file inside does not match.
            var hidden = new FileNameExclusion(null, 1, true, Path.DirectorySeparatorChar + ".*", true, true);
            var temp = new FileNameExclusion(null, 2, true, "~*.*", true, false);
            var part = new FileTypeExclusion(null, 3, true, "part", true);

            Assert.True(hidden.Excludes(P("a", ".git"), true));
            Assert.False(hidden.Excludes(P(".hidden", "b.txt"), false));
            Assert.True(temp.Excludes(P("~lock.docx"), false));
            // A folder whose name fits "~*.*" is not matched by this exclusion.
            Assert.False(temp.Excludes(P("~folder.d"), true));
            // Type matching ignores case and looks only at the extension. "depart" has no
            // extension, so it does not match.
            Assert.True(part.Excludes(P("movie.mp4.PART"), false));
            Assert.False(part.Excludes(P("depart"), false));
        }
    }
}
