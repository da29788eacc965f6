using System.ComponentModel;

namespace KeyMissionUtility.Sequence
{
    /// <summary>
    /// The camera work that runs in the background (the transfer of a camera folder). It is
    /// started here, so that the cancel button of its progress dialog can stop it.
    /// </summary>
    public class AsyncCommandImpl
    {
        private static readonly AsyncCommandImpl instance = new AsyncCommandImpl();

        private BackgroundWorker worker;

        public static AsyncCommandImpl Instance()
        {
            return instance;
        }

        public void Start(BackgroundWorker commandWorker)
        {
            worker = commandWorker;
            worker.RunWorkerAsync();
        }

        /// <summary>
        /// Asks the running work to stop; the work itself checks the request between its steps.
        /// </summary>
        public void Cancel()
        {
            if (worker != null && worker.IsBusy)
            {
                worker.CancelAsync();
            }
        }
    }
}
