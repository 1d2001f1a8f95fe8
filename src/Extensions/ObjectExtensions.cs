using System.Reflection;
namespace ValraLin.FrameWork.Extensions
{
    public static class ObjectExtensions
    {
        /// <summary>
        /// Copies by property name from source to destination; null source values are skipped, so
        /// they never clear the destination.
        /// </summary>
        public static void CopyPropertiesFrom(this object destination, object source)
        {
            var type1 = source.GetType();
            var type2 = destination.GetType();
            PropertyInfo[] properties = type1.GetProperties();
            foreach (PropertyInfo propertyInfo in properties)
            {
                // Only source properties that have a setter are copied, even though just the
                // getter is read.
                if (propertyInfo.CanWrite)
                {
                    object obj = propertyInfo.GetValue(source, null);
                    if (obj != null)
                    {
                        PropertyInfo property = type2.GetProperty(propertyInfo.Name);
                        if (property != null && property.CanWrite)
                            property.SetValue(destination, obj, null);
                    }
                }
            }
        }
    }
}
