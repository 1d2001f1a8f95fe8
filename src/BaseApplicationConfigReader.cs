/*
 * Exposes two stored settings values as static properties. Each returns the same fixed literal
 * when its setting is null or empty, so callers never get an empty string.
 */
namespace ValraLin.FrameWork
{
    public class BaseApplicationConfigReader
    {
        public static string UserName
        {
            get
            {
                return (!string.IsNullOrEmpty(ValraLin.FrameWork.Properties.Settings.Default.UserName))
                           ? ValraLin.FrameWork.Properties.Settings.Default.UserName
                           : "NOG IMPL";
            }
        }

        public static string CustomerCode
        {
            get
            {
                return (!string.IsNullOrEmpty(ValraLin.FrameWork.Properties.Settings.Default.CustomerCode))
                           ? ValraLin.FrameWork.Properties.Settings.Default.CustomerCode
                           : "NOG IMPL";
            }
        }
    }
}
