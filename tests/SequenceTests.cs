using System.ComponentModel;
using System.IO;
using System.Threading;
using KeyMissionUtility.Sequence;
using Xunit;

namespace KeyMissionUtility.Tests
{
    public class SequenceTests
    {
        [Fact]
        public void ThumbnailSitsBesideTransferredFile()
        {
            string folder = Path.Combine(Path.GetTempPath(), "camera");
            AsyncPath.Instance().Path = folder;
            Assert.Equal(Path.Combine(folder, "Thumbnail_7_DSCN0001.JPG"), AsyncPath.Instance().GetThumbNailPath("7_DSCN0001.JPG"));
        }

        [Fact]
        public void CameraWorkIsAdmittedOneAtATime()
        {
            AutoResetEvent flag = KeyMissionUtility.Sequence.Sequence.Instance().ThdControl.threadFlag;
            Assert.True(flag.WaitOne(0));
            Assert.False(flag.WaitOne(0));
            flag.Set();
            Assert.True(flag.WaitOne(0));
            flag.Set();
        }

        [Fact]
        public void CancelStopsTheStartedWork()
        {
            BackgroundWorker worker = new BackgroundWorker { WorkerSupportsCancellation = true };
            ManualResetEvent started = new ManualResetEvent(false);
            ManualResetEvent ended = new ManualResetEvent(false);
            worker.DoWork += (s, e) =>
            {
                started.Set();
                while (!worker.CancellationPending)
                {
                    Thread.Sleep(10);
                }
                e.Cancel = true;
            };
            bool cancelled = false;
            worker.RunWorkerCompleted += (s, e) => { cancelled = e.Cancelled; ended.Set(); };

            AsyncCommandImpl.Instance().Start(worker);
            Assert.True(started.WaitOne(5000));
            AsyncCommandImpl.Instance().Cancel();
            Assert.True(ended.WaitOne(5000));
            Assert.True(cancelled);
        }
    }
}
