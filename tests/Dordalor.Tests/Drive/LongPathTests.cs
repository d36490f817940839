using Dordalor.Client;
using Xunit;

namespace Dordalor.Tests.Drive
{
    public class LongPathTests
    {
        [Fact]
        public void PathsGetTheLongPathPrefixOnceAndEmptyPathsNone()
        {
            Assert.Equal(@"\\?\C:\Sync\a.txt", @"C:\Sync\a.txt".ToLongPath());
            Assert.Equal(@"\\?\C:\Sync\a.txt", @"C:\Sync\a.txt".ToLongPath().ToLongPath());
            Assert.Null(string.Empty.ToLongPath());
        }
    }
}
