/*
 * Copies property values by name from one object to another of any type using reflection.
 */
using System.Reflection;
namespace ValraLin.FrameWork.Extensions
{
    public static class ObjectExtensions
    {
        public static void CopyPropertiesFrom(this object destination, object source)
        {
            var sourceType = source.GetType();
            var destinationType = destination.GetType();
            PropertyInfo[] properties = sourceType.GetProperties();
            foreach (PropertyInfo propertyInfo in properties)
            {
                // The check is CanWrite on the source property, so source properties without a
                // setter are not copied.
                if (propertyInfo.CanWrite)
                {
                    object value = propertyInfo.GetValue(source, null);
                    // Null values are skipped, so the destination keeps its current value for
                    // them.
                    if (value != null)
                    {
                        // The match is by name only; if the destination property's type cannot
                        // take the value, SetValue throws ArgumentException.
                        PropertyInfo property = destinationType.GetProperty(propertyInfo.Name);
                        if (property != null && property.CanWrite)
                            property.SetValue(destination, value, null);
                    }
                }
            }
        }
    }
}
