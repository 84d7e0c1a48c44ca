// Stand-in for Bigdesk8.Data.DataUtility: filter lists to WHERE clauses, and moves between filter lists, DataRows, tables and JSON.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Data;
using System.Text.RegularExpressions;
using System.Web.Script.Serialization;

namespace Bigdesk8.Data
{
    public static class DataUtility
    {
        /// <summary>
        /// Appends " and ItemName op @param" to sql for each item with a name and a value, and adds
        /// the parameter: Like matches anywhere, LeftLike and Likefirst at the start, RightLike at the end.
        /// </summary>
        public static void GetSearchClause(List<IDataItem> list, SqlParameterCollection parameters, ref string sql)
        {
            if (list == null) return;
            foreach (IDataItem item in list)
            {
                if (item == null || string.IsNullOrEmpty(item.ItemName) || string.IsNullOrEmpty(item.ItemData)) continue;
                string name = "@" + Regex.Replace(item.ItemName, @"\W", "_");
                for (int i = 1; parameters.Contains(name); i++)
                    name = "@" + Regex.Replace(item.ItemName, @"\W", "_") + "_" + i;
                string op;
                object value = item.ItemData;
                switch (item.ItemRelation)
                {
                    case DataRelation.NotEqual: op = "<>"; break;
                    case DataRelation.GreaterThan: op = ">"; break;
                    case DataRelation.LessThan: op = "<"; break;
                    case DataRelation.GreaterThanOrEqual:
                    case DataRelation.GreaterEqual: op = ">="; break;
                    case DataRelation.LessThanOrEqual: op = "<="; break;
                    case DataRelation.Like: op = "like"; value = "%" + item.ItemData + "%"; break;
                    case DataRelation.LeftLike:
                    case DataRelation.Likefirst: op = "like"; value = item.ItemData + "%"; break;
                    case DataRelation.RightLike: op = "like"; value = "%" + item.ItemData; break;
                    default: op = "="; break;
                }
                sql += " and " + item.ItemName + " " + op + " " + name;
                parameters.Add(name, value);
            }
        }

        /// <summary>Writes each item whose name is a column of the row into it; an empty value writes DBNull.</summary>
        public static void ToDataRow(this List<IDataItem> list, DataRow row)
        {
            foreach (IDataItem item in list)
            {
                if (item == null || string.IsNullOrEmpty(item.ItemName) || !row.Table.Columns.Contains(item.ItemName)) continue;
                row[item.ItemName] = string.IsNullOrEmpty(item.ItemData) ? (object)DBNull.Value : item.ItemData;
            }
        }

        public static void ToDataRow(this DataRow row, List<IDataItem> list)
        {
            ToDataRow(list, row);
        }

        /// <summary>Copies the source row's values into the same-named columns of the target row.</summary>
        public static void ToDataRow(DataRow source, DataRow target)
        {
            foreach (DataColumn column in source.Table.Columns)
            {
                if (!target.Table.Columns.Contains(column.ColumnName)) continue;
                object value = source[column];
                if (value is string text && text.Length == 0 && target.Table.Columns[column.ColumnName].DataType != typeof(string))
                    value = DBNull.Value;
                target[column.ColumnName] = value;
            }
        }

        /// <summary>The item of that name (case ignored), or null.</summary>
        public static IDataItem GetDataItem(this List<IDataItem> list, string itemName)
        {
            return list.Find(i => i != null && string.Equals(i.ItemName, itemName, StringComparison.OrdinalIgnoreCase));
        }

        public static bool ExistsDataItem(List<IDataItem> list, string itemName)
        {
            return GetDataItem(list, itemName) != null;
        }

        public static void AddDataItem(List<IDataItem> list, string itemName, string itemData)
        {
            list.Add(new DataItem { ItemName = itemName, ItemData = itemData });
        }

        /// <summary>One item per column of the row, its value as text.</summary>
        public static List<IDataItem> ToDataItem(this DataRow row)
        {
            List<IDataItem> list = new List<IDataItem>();
            foreach (DataColumn column in row.Table.Columns)
                list.Add(new DataItem { ItemName = column.ColumnName, ItemData = row[column].ToString2() });
            return list;
        }

        /// <summary>
        /// A table of text columns, one per named item: row 0 holds the values (empty as DBNull),
        /// row 1 the relation names.
        /// </summary>
        public static DataTable ToDataTable(List<IDataItem> list)
        {
            DataTable table = new DataTable("t");
            foreach (IDataItem item in list)
                if (!string.IsNullOrEmpty(item.ItemName)) table.Columns.Add(item.ItemName, typeof(string));
            DataRow values = table.NewRow();
            DataRow relations = table.NewRow();
            foreach (IDataItem item in list)
            {
                if (string.IsNullOrEmpty(item.ItemName)) continue;
                values[item.ItemName] = string.IsNullOrEmpty(item.ItemData) ? (object)DBNull.Value : item.ItemData;
                relations[item.ItemName] = item.ItemRelation.ToString();
            }
            table.Rows.Add(values);
            table.Rows.Add(relations);
            return table;
        }

        /// <summary>A JSON array with one object per row, every value as text.</summary>
        public static string ToJson(DataTable table)
        {
            ArrayList rows = new ArrayList();
            foreach (DataRow row in table.Rows)
            {
                Dictionary<string, object> values = new Dictionary<string, object>();
                foreach (DataColumn column in table.Columns)
                    values.Add(column.ColumnName, row[column].ToString2());
                rows.Add(values);
            }
            return new JavaScriptSerializer { MaxJsonLength = int.MaxValue }.Serialize(rows);
        }
    }
}
