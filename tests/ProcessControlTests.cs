/*
 * Tests the lifecycle of a ProcessControl subclass that counts its passes. Start runs passes
 * repeatedly on the job's own loop, Stop halts them, and a later Start resumes them. Terminate
 * ends the job. Across the stop and restart, Initialize and UnInitialize each run once, while the
 * started event fires on both starts.
 */
using System.Threading;
using BELROREN.Process.Library;
using Xunit;

namespace BELROREN.Tests
{
    [Collection("Console")]
    public class ProcessControlTests
    {
        class CountingProcess : ProcessControl
        {
            public int Passes;
            public int Initialized, UnInitialized;
            /// <summary>
            /// Set after each pass so that the test can wait for a pass without polling; being an
            /// AutoResetEvent, each WaitOne consumes one signal.
            /// </summary>
            public readonly AutoResetEvent Passed = new AutoResetEvent(false);

            public CountingProcess() { DataTriggerTime = 20; }
            protected override void Initialize() { Initialized++; }
            protected override void UnInitialize() { UnInitialized++; }
            /// <summary>
            /// Every pass returns false, yet the two waits after Start show that passes keep
            /// coming.
            /// </summary>
            protected override bool ProcessData()
            {
                Interlocked.Increment(ref Passes);
                Passed.Set();
                return false;
            }
        }

        [Fact]
        public void StartRunsPassesStopAndTerminateRaiseTheirEventsAndEndTheLoop()
        {
            // A job that was never started has nothing to wait for.
            Assert.True(new CountingProcess().Stop(1000));

            var process = new CountingProcess();
            int started = 0, stopped = 0, terminated = 0;
            process.StartedEvent += s => started++;
            process.StoppedEvent += s => stopped++;
            process.TerminatedEvent += s => terminated++;

            process.Start();
            Assert.True(process.Passed.WaitOne(5000));
            // A second wait means at least two passes ran, not just a single call.
            Assert.True(process.Passed.WaitOne(5000));
            Assert.True(process.IsRunning);

            Assert.True(process.Stop(5000));
            Assert.True(process.HasStopped);
            Assert.False(process.IsRunning);
            // The count is read again after 100 ms; an unchanged count shows that no pass ran
            // after Stop returned.
            var passesWhenStopped = process.Passes;
            Thread.Sleep(100);
            Assert.Equal(passesWhenStopped, process.Passes);

            process.Start();
            Assert.True(process.Passed.WaitOne(5000));

            Assert.True(process.Terminate(5000));
            Assert.Equal(2, started);
            Assert.Equal(1, stopped);
            Assert.Equal(1, terminated);
            Assert.Equal(1, process.Initialized);
            Assert.Equal(1, process.UnInitialized);
            Assert.False(process.IsRunning);
        }
    }
}
