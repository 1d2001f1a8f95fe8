/*
 * Prints values from the settings readers and writes one line through Log2File and one through
 * Logging. It then reads the Runs appSetting, adds one, stores it and saves the configuration, so
 * the printed count grows with each run. Last it serializes a TaskSchema set to five minutes to a
 * string, reads it back, and prints its PerSeconds and its NextRun from now.
 */
using System;

namespace ValraLin.FrameWork.Example
{
    /// <summary>
    /// Reads the settings from App.config, logs, edits appSettings and round-trips a TaskSchema.
    /// </summary>
    internal class Program
    {
        private static void Main()
        {
            Console.WriteLine("UserName:     {0}", BaseApplicationConfigReader.UserName);
            Console.WriteLine("CustomerCode: {0}", BaseApplicationConfigReader.CustomerCode);
            Console.WriteLine("TestMode:     {0}", FrameWorkSettings.TestMode);
            Console.WriteLine("EventSource:  {0}", FrameWorkSettings.EventSource);

            Log2File.Log("Example started by {0}", BaseApplicationConfigReader.UserName);
            Logging.LogMessage("Example message, also copied to the log file");
            Console.WriteLine("Log file:     {0}", Log2File.LogFileName);

            var config = ConfigManager.Configuration<Program>();
            var runs = config.AppSettings.GetInt("Runs") + 1;
            config.AppSettings.Set("Runs", runs.ToString());
            config.Save();
            Console.WriteLine("Runs:         {0}", runs);

            var schema = new TaskSchema { PerMinutes = 5 };
            var back = TaskSchema.Deserialize(schema.SerializeToString());
            Console.WriteLine("TaskSchema back from XML: every {0} s, next run {1:HH:mm:ss}", back.PerSeconds, back.NextRun(DateTime.Now));
        }
    }
}
