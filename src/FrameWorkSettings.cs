/*
 * Read-only static pass-through to three stored settings: a test flag, plus the event source and
 * log names that Logging checks and uses when it sets up its event log.
 */
namespace ValraLin.FrameWork
{
    public static class FrameWorkSettings
    {
        public static bool TestMode
        {
            get { return ValraLin.FrameWork.Properties.Settings.Default.TestMode; }
        }

        public static string EventSource
        {
            get { return ValraLin.FrameWork.Properties.Settings.Default.EventSource; }
        }

        public static string EventLogName
        {
            get { return ValraLin.FrameWork.Properties.Settings.Default.EventLogName; }
        }
    }
}
