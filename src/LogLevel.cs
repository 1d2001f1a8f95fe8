namespace ValraLin.FrameWork
{
    /// <summary>
    /// Verbosity of the log; Logging.LogOk compares these values with Log_VerboseLevel.
    /// </summary>
    public enum LogLevel
    {
        None = 0,
        Error = 1,
        Warning = 2,
        Information = 4
    }
}
