using System.Threading;

namespace KeyMissionUtility.Sequence
{
    /// <summary>
    /// The program's one sequence of camera work. Whoever works with the device first takes
    /// ThdControl.threadFlag and sets it again when done, so one piece of work runs at a time.
    /// </summary>
    public class Sequence
    {
        private static readonly Sequence instance = new Sequence();

        /// <summary>
        /// Holds the gate of the camera work.
        /// </summary>
        public class ThreadControl
        {
            /// <summary>
            /// Starts open; WaitOne takes it and closes it for everyone else until Set.
            /// </summary>
            public readonly AutoResetEvent threadFlag = new AutoResetEvent(true);
        }

        public ThreadControl ThdControl { get; private set; }

        private Sequence()
        {
            ThdControl = new ThreadControl();
        }

        public static Sequence Instance()
        {
            return instance;
        }
    }
}
