/*
 * Turns a list into a DataTable with one column per public property of T and one row per item.
 */
using System;
using System.Collections.Generic;
using System.Data;

namespace ValraLin.FrameWork.Extensions
{
    public static class ListExtension
    {
        public static DataTable ToDataTable<T>(this IList<T> data)
        {
            var properties = System.ComponentModel.TypeDescriptor.GetProperties(typeof(T));
            var table = new DataTable();
            foreach (System.ComponentModel.PropertyDescriptor prop in properties)
                table.Columns.Add(prop.Name, Nullable.GetUnderlyingType(prop.PropertyType) ?? prop.PropertyType);
            foreach (var item in data)
            {
                var row = table.NewRow();
                foreach (System.ComponentModel.PropertyDescriptor prop in properties)
                    row[prop.Name] = prop.GetValue(item) ?? DBNull.Value;
                table.Rows.Add(row);
            }
            return table;
        }

    }
}
