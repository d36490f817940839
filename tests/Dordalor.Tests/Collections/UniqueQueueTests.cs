using Dordalor.Client.Collections;
using Xunit;

namespace Dordalor.Tests.Collections
{
    public class UniqueQueueTests
    {
        [Fact]
        public void AKeyIsQueuedOnceAndKeepsItsPlaceWhenItsValueIsReplaced()
        {
            var queue = new UniqueQueue<string, string>(s => s.ToLowerInvariant());

            Assert.True(queue.Enqueue("a.txt"));
            // Same lowercased key: the value is replaced in place, so "A.TXT" dequeues first and
            // Count stays 2.
            Assert.False(queue.Enqueue("A.TXT"));
            Assert.True(queue.Enqueue("b.txt"));

            Assert.Equal(2, queue.Count);
            Assert.Equal("A.TXT", queue.Dequeue());
            Assert.Equal("b.txt", queue.Dequeue());
        }
    }
}
