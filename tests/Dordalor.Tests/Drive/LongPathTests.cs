using Dordalor.Client;
using Xunit;

namespace Dordalor.Tests.Drive
{
    public class LongPathTests
    {
        [Fact]
        public void PathsGetTheLongPathPrefixOnceAndEmptyAndUnixPathsNone()
        {
            Assert.Equal(@"\\?\C:\Sync\a.txt", @"C:\Sync\a.txt".ToLongPath());
            Assert.Equal(@"\\?\C:\Sync\a.txt", @"C:\Sync\a.txt".ToLongPath().ToLongPath());
            Assert.Null(string.Empty.ToLongPath());
            // Under Mono the prefix would turn a path rooted at '/' into a relative one.
            Assert.Equal("/home/ann/Sync/a.txt", "/home/ann/Sync/a.txt".ToLongPath());
        }
    }
}
