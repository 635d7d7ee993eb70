using System.Threading;
using ObroVik.Extensions;
using Xunit;

namespace Tests
{
    public class MutexBlockTests
    {
        private static bool TakenOnAnotherThread(Mutex mutex)
        {
            bool taken = false;
            var t = new Thread(() =>
            {
                using (var block = WindowsAPI.MutexBlock.GetInstance(mutex, "test"))
                    taken = block.IsExclusiveAccess;
            });
            t.Start();
            t.Join();
            return taken;
        }

        [Fact]
        public void BlockHoldsTheMutexUntilDisposed()
        {
            using (var mutex = new Mutex())
            {
                Assert.Null(WindowsAPI.MutexBlock.GetInstance(null, "test"));
                using (var block = WindowsAPI.MutexBlock.GetInstance(mutex, "test"))
                {
                    Assert.True(block.IsExclusiveAccess);
                    Assert.False(TakenOnAnotherThread(mutex));
                }
                Assert.True(TakenOnAnotherThread(mutex));
            }
        }
    }
}
