/*
 * Converts between Bigdesk8 data-item lists, DataTables and JSON, and adds helpers for status
 * icons, running a process, unzipping and version checks. The two item-list ToDataTable overloads
 * pack a query into a two-row table, row 0 holding values and row 1 relation names. ToDataItemNew
 * reads such a table back, mapping row 1 through GetItemRelation. ToJson and the string
 * ToDataTable move rows through JavaScriptSerializer as arrays of column-name dictionaries.
 * CustomExtensions adds DateDiff for elapsed-time text. No method keeps state between calls.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Data;
using System.Diagnostics;
using System.IO;
using System.Linq;
using Bigdesk8;
using Bigdesk8.Data;
using ICSharpCode.SharpZipLib.Zip;

using System.Web.Script.Serialization;
using DataRelation = Bigdesk8.Data.DataRelation;


namespace Minetro.Sczj
{
    /// <summary>
    /// 实体类&数据转换
    /// </summary>
    public static class DataUtility
    {

        /// <summary>
        /// T:IDataItem==>DataTable
        /// </summary>
        /// <param name="listDataItem"></param>
        public static DataTable ToDataTable(this List<IDataItem> listDataItem)
        {
            // The table is named "t" and gets one string column per item with a non-empty name;
            // two items with the same name make Columns.Add throw DuplicateNameException.
            DataTable dataTable = new DataTable("t");
            // The foreach casts each entry to the concrete DataItem, so an IDataItem of any other
            // class throws InvalidCastException.
            foreach (DataItem iItem in listDataItem)
            {
                if (!iItem.ItemName.IsEmpty()) dataTable.Columns.Add(iItem.ItemName, typeof(string));
            }
            //add in row.
            DataRow dataRow = dataTable.NewRow();
            foreach (DataItem iItem in listDataItem)
            {
                if (!iItem.ItemName.IsEmpty())
                {
                    // Row 0 holds the values, with empty data stored as DBNull rather than an
                    // empty string; e.g. item xmmc with data "" and relation Like gives DBNull in
                    // row 0 and Like's ToString2 text in row 1.
                    if (iItem.ItemData.IsEmpty())
                        dataRow[iItem.ItemName] = System.DBNull.Value;
                    else
                        dataRow[iItem.ItemName] = iItem.ItemData;
                }
            }
            dataTable.Rows.Add(dataRow);
            //Add operation relation string
            dataRow = dataTable.NewRow();
            foreach (DataItem iItem in listDataItem)
            {
                if (!iItem.ItemName.IsEmpty())
                {
                    // Row 1 holds each relation as text, with Equal when the relation counts as
                    // empty; ToDataItemNew reads this row back.
                    if (iItem.ItemRelation.IsEmpty())
                        dataRow[iItem.ItemName] = DataRelation.Equal.ToString2();
                    else
                        dataRow[iItem.ItemName] = iItem.ItemRelation.ToString2();
                }
            }
            dataTable.Rows.Add(dataRow);
            //End add.
            return dataTable;
        }

        /// <summary>
        /// T:json字段串==>DataTable
        /// </summary>
        /// <param name="json">json</param>
        /// <returns></returns>
        public static DataTable ToDataTable(this string json)
        {
            // The catch below returns whatever has been built so far, so bad input gives an empty
            // or partly filled table instead of an exception.
            DataTable dtTable = new DataTable("t");
            try
            {
                System.Web.Script.Serialization.JavaScriptSerializer jsonSerializer = new JavaScriptSerializer();
                // Lifts JavaScriptSerializer's default length limit so large payloads can be read.
                jsonSerializer.MaxJsonLength = Int32.MaxValue;
                // The input must be a JSON array; any other top-level value throws and, through
                // the catch, gives an empty table.
                ArrayList arrayList = jsonSerializer.Deserialize<ArrayList>(json);
                if (arrayList.Count > 0)
                {
                    // Each element must be a JSON object, which deserializes to Dictionary<string,
                    // object>; any other element throws and ends the conversion there.
                    foreach (Dictionary<string, object> dictionary in arrayList)
                    {
                        // An object with no keys stops processing and returns the rows gathered so
                        // far.
                        if (dictionary.Keys.Count() == 0) return dtTable;
                        // Columns and their types come from the first object only; e.g.
                        // [{"a":1,"b":"x"}] gives column a as Int32 and b as String, and a null
                        // value there makes GetType throw, leaving only the columns added before
                        // it.
                        if (dtTable.Columns.Count == 0)
                        {
                            foreach (string key in dictionary.Keys)
                            {
                                dtTable.Columns.Add(key, dictionary[key].GetType());
                            }
                        }
                        DataRow dr = dtTable.NewRow();
                        // Later objects may only use those keys, with values the column type
                        // accepts; an unknown key or an incompatible value throws and ends the
                        // table at that row, while keys a later object lacks stay DBNull.
                        foreach (string key in dictionary.Keys)
                        {
                            dr[key] = dictionary[key];
                        }
                        dtTable.Rows.Add(dr);
                    }
                }
            }
            catch
            {
            }
            return dtTable;
        }

        public static List<IDataItem> ToDataItemNew(this System.Data.DataTable dt)
        {
            // Needs the two-row layout the ToDataTable overloads produce: row 0 gives names and
            // data through ToDataItem, row 1 the relations; a table with fewer than two rows
            // throws IndexOutOfRangeException.
            List<IDataItem> listDataItem = dt.Rows[0].ToDataItem();

            // Every column is checked against every item by exact name, so each matching item
            // takes that column's relation; items with no matching column keep the relation
            // ToDataItem gave them.
            for (int i = 0; i < dt.Columns.Count; i++)
            {
                for (int j = 0; j < listDataItem.Count; j++)
                {
                    if (dt.Columns[i].ColumnName == listDataItem[j].ItemName)
                    {
                        // Text such as "Like" becomes DataRelation.Like; a DBNull cell turns into
                        // an empty string through ToString and so falls back to Equal.
                        listDataItem[j].ItemRelation = GetItemRelation(dt.Rows[1][dt.Columns[i].ColumnName].ToString());
                    }
                }
            }
            return listDataItem;
        }
        /// <summary>
        /// Names match case-sensitively, and null, empty or unknown text such as "like" gives
        /// Equal.
        /// </summary>
        private static DataRelation GetItemRelation(string dataRelation)
        {
            DataRelation dr = DataRelation.Equal;
            switch (dataRelation)
            {
                case "Equal":
                    dr = DataRelation.Equal;
                    break;
                case "NotEqual":
                    dr = DataRelation.NotEqual;
                    break;
                case "GreaterThan":
                    dr = DataRelation.GreaterThan;
                    break;
                case "LessThan":
                    dr = DataRelation.LessThan;
                    break;
                case "GreaterThanOrEqual":
                    dr = DataRelation.GreaterThanOrEqual;
                    break;
                case "LessThanOrEqual":
                    dr = DataRelation.LessThanOrEqual;
                    break;
                case "Like":
                    dr = DataRelation.Like;
                    break;
                case "LeftLike":
                    dr = DataRelation.LeftLike;
                    break;
                case "RightLike":
                    dr = DataRelation.RightLike;
                    break;
                default:
                    dr = DataRelation.Equal;
                    break;
            }
            return dr;
        }
        /// <summary>
        /// T:DataItem==>DataTable
        /// </summary>
        /// <param name="listDataItem"></param>
        public static DataTable ToDataTable(this List<DataItem> listDataItem)
        {
            // Same two-row layout as the IDataItem overload, except that the table is left
            // unnamed.
            DataTable dataTable = new DataTable();
            foreach (DataItem iItem in listDataItem)
            {
                if (!iItem.ItemName.IsEmpty()) dataTable.Columns.Add(iItem.ItemName, typeof(string));
            }
            //add in row.
            DataRow dataRow = dataTable.NewRow();
            foreach (DataItem iItem in listDataItem)
            {
                if (!iItem.ItemName.IsEmpty())
                {
                    if (iItem.ItemData.IsEmpty())
                        dataRow[iItem.ItemName] = System.DBNull.Value;
                    else
                        dataRow[iItem.ItemName] = iItem.ItemData;
                }
            }
            dataTable.Rows.Add(dataRow);
            //Add operation relation string
            dataRow = dataTable.NewRow();
            foreach (DataItem iItem in listDataItem)
            {
                if (!iItem.ItemName.IsEmpty())
                {
                    if (iItem.ItemRelation.IsEmpty())
                        dataRow[iItem.ItemName] = DataRelation.Equal.ToString2();
                    else
                        dataRow[iItem.ItemName] = iItem.ItemRelation.ToString2();
                }
            }
            dataTable.Rows.Add(dataRow);
            //End add.
            return dataTable;
        }

        /// <summary>
        /// 添加元素（带查询条件）
        /// </summary>
        /// <param name="litm">集合列表</param>
        /// <param name="itemName">字段名</param>
        /// <param name="itemData">数据值</param>
        /// <param name="itemRelation">操作符</param>
        public static void AddDataItem(this List<IDataItem> litm, string itemName, string itemData, DataRelation itemRelation)
        {
            // There is no duplicate check: adding the same name twice gives two items, and the
            // ToDataTable overloads then fail when adding the second column.
            IDataItem dataItem = new DataItem();
            dataItem.ItemName = itemName;
            dataItem.ItemData = itemData;
            dataItem.ItemRelation = itemRelation;
            litm.Add(dataItem);
        }

        /// <summary>
        /// 添加元素
        /// </summary>
        /// <param name="litm">集合列表</param>
        /// <param name="itemName">字段名</param>
        /// <param name="itemData">数据值</param>
        public static void AddDataItem(this List<IDataItem> litm, string itemName, string itemData)
        {
            // ItemRelation is not set here and keeps whatever value a new DataItem has.
            IDataItem dataItem = new DataItem();
            dataItem.ItemName = itemName;
            dataItem.ItemData = itemData;
            litm.Add(dataItem);
        }

        /// <summary>
        /// 按字段名取元素
        /// </summary>
        /// <param name="litm">集合列表</param>
        /// <param name="itemName">字段名</param>
        public static IDataItem GetDataItem(List<IDataItem> litm, string itemName)
        {
            return Bigdesk8.Data.DataUtility.GetDataItem(litm, itemName);
        }

        /// <summary>
        /// DataTable==>json string
        /// </summary>
        /// <param name="dt"></param>
        /// <returns></returns>
        public static string ToJson(this DataTable dt)
        {
            JavaScriptSerializer jsonSerializer = new JavaScriptSerializer();
            // Lifts the default output length limit so large tables can be serialized.
            jsonSerializer.MaxJsonLength = Int32.MaxValue;
            // Each row becomes one name-to-value dictionary, so the result is a JSON array of
            // objects; a table with no rows gives "[]".
            ArrayList arrayList = new ArrayList();
            foreach (DataRow dataRow in dt.Rows)
            {
                Dictionary<string, object> dictionary = new Dictionary<string, object>();  //实例化一个参数集合
                foreach (DataColumn dataColumn in dt.Columns)
                {
                    // Each cell passes through ToString2 before serialization, so the JSON carries
                    // those converted values rather than the column's own types, and
                    // ToDataTable(string) types columns from them when reading back.
                    dictionary.Add(dataColumn.ColumnName, dataRow[dataColumn.ColumnName].ToString2());
                }
                arrayList.Add(dictionary); //ArrayList集合中添加键值
            }
            return jsonSerializer.Serialize(arrayList);  //返回一个json字符串
        }

        /// <summary>
        /// Maps a comment status code to an icon: 1 gives fileWarn, 20 gives tk_16x16, and 0, 2 or
        /// any other code gives filePass.
        /// </summary>
        public static System.Drawing.Bitmap GetYjImage(this int zt)
        {
            System.Drawing.Bitmap bitmap;
            switch (zt)
            {
                case 0:
                    bitmap = Minetro.Sczj.Properties.Resources.filePass;
                    break;
                case 1:
                    bitmap = global::Minetro.Sczj.Properties.Resources.fileWarn;
                    break;
                case 2:
                    bitmap = global::Minetro.Sczj.Properties.Resources.filePass;
                    break;
                case 20:
                    bitmap = global::Minetro.Sczj.Properties.Resources.tk_16x16;
                    break;
                default:
                    bitmap = Minetro.Sczj.Properties.Resources.filePass;
                    break;
            }
            return bitmap;


        }
        /// <summary>
        /// Unlike GetYjImage, 0 and unlisted codes give fileAdd, 1 gives fileWarn and 2 gives
        /// filePass; 20 has no case of its own.
        /// </summary>
        public static System.Drawing.Bitmap GetYjImage_Current(this int zt)
        {
            System.Drawing.Bitmap bitmap;
            switch (zt)
            {
                case 0:
                    bitmap = Minetro.Sczj.Properties.Resources.fileAdd;
                    break;
                case 1:
                    bitmap = global::Minetro.Sczj.Properties.Resources.fileWarn;
                    break;
                case 2:
                    bitmap = global::Minetro.Sczj.Properties.Resources.filePass;
                    break;
                default:
                    bitmap = Minetro.Sczj.Properties.Resources.fileAdd;
                    break;
            }
            return bitmap;
        }
        /// <summary>
        /// The codes 0, 10 and -10 equal Common.WjTzState's 未上传, 已上传 and 上传失败, giving fileAdd,
        /// filePass and Filecandle; any other code gives fileAdd.
        /// </summary>
        public static System.Drawing.Bitmap GetImage(this int zt)
        {
            System.Drawing.Bitmap bitmap;
            switch (zt)
            {
                case 0:
                    bitmap = global::Minetro.Sczj.Properties.Resources.fileAdd;
                    break;
                case 10:
                    bitmap = global::Minetro.Sczj.Properties.Resources.filePass;
                    break;
                case -10:
                    bitmap = global::Minetro.Sczj.Properties.Resources.Filecandle;
                    break;
                default:
                    bitmap = global::Minetro.Sczj.Properties.Resources.fileAdd;
                    break;
            }
            return bitmap;
        }

        /// <summary>
        /// 执行程序并等待其结束,返回退出码(-1:执行失败)
        /// </summary>
        /// <param name="exeFileName">exe程序</param>
        /// <param name="exeParams">传参</param>
        public static int ExeProcess(string exeFileName, string exeParams)
        {
            // -1 marks failure, but a program that itself exits with -1 returns the same value.
            int result = -1;
            try
            {
                Process process = new Process();
                ProcessStartInfo info = new ProcessStartInfo(exeFileName, exeParams);
                // The program runs hidden with no console window, and this method blocks its
                // caller until the program ends, so a call from the UI thread freezes the UI
                // meanwhile.
                info.CreateNoWindow = true;
                info.WindowStyle = ProcessWindowStyle.Hidden;
                process.StartInfo = info;
                // Start throws when the file cannot be found or started, and the catch turns that
                // into -1.
                process.Start();
                while (!process.HasExited)
                {
                    process.WaitForExit();
                }
                result = process.ExitCode;
                process.Dispose();
                process.Close();
            }
            catch (Exception)
            {
                result = -1;
            }
            return result;
        }
        /// <summary>
        /// 解压缩一个 zip 文件。
        /// </summary>
        /// <param name="ZipFile">要解压的 zip 文件全路径</param>
        /// <param name="TargetDirectory">解压到的目录</param>
        /// <param name="Password">解压密码</param>
        /// <param name="OverWrite">是否覆盖已存在的文件</param>
        public static void UnZip(string ZipFile, string TargetDirectory, string Password, bool OverWrite = true)
        {
            // The target directory must already exist and is not created here; a missing one
            // throws FileNotFoundException naming it.
            if (!Directory.Exists(TargetDirectory))
            {
                throw new System.IO.FileNotFoundException("指定的目录: " + TargetDirectory + " 不存在!");
            }

            // A trailing backslash lets entry folders be joined on by plain string concatenation.
            if (!TargetDirectory.EndsWith("\\"))
                TargetDirectory += "\\";

            // baseDirectory is the fully resolved target, and every entry must resolve inside it.
            string baseDirectory = Path.GetFullPath(TargetDirectory);
            if (!baseDirectory.EndsWith("\\"))
                baseDirectory += "\\";

            // File.OpenRead throws if the zip is missing; the using block closes the stream even
            // when extraction fails.
            using (ZipInputStream s = new ZipInputStream(File.OpenRead(ZipFile)))
            {
                s.Password = Password;
                ZipEntry theEntry;

                while ((theEntry = s.GetNextEntry()) != null)
                {
                    string directoryName = "";
                    string pathToZip = "";
                    pathToZip = theEntry.Name;

                    // An entry such as "docs/a/b.pdf" gives directory "docs\a\" and file "b.pdf";
                    // an empty name leaves the directory part empty, so the entry maps to the
                    // target itself.
                    if (pathToZip != "")
                        directoryName = Path.GetDirectoryName(pathToZip) + "\\";

                    string fileName = Path.GetFileName(pathToZip);

                    // With target "C:\out\" and entry "../x.txt" this resolves to "C:\", which
                    // does not start with "C:\out\", so that entry is skipped.
                    string entryDirectory = Path.GetFullPath(TargetDirectory + directoryName);
                    if (!entryDirectory.EndsWith("\\"))
                        entryDirectory += "\\";
                    // Case is ignored as in Windows paths, and the trailing backslash on
                    // baseDirectory stops a sibling such as "C:\out2\" from matching "C:\out".
                    if (!entryDirectory.StartsWith(baseDirectory, StringComparison.OrdinalIgnoreCase))
                        continue;

                    // Runs for directory-only entries too and when the file is later not written;
                    // CreateDirectory leaves an existing folder as it is.
                    Directory.CreateDirectory(entryDirectory);

                    // Directory entries such as "docs/" have an empty file name and only create
                    // the folder.
                    if (fileName != "")
                    {
                        // The entry is written when the file is absent or OverWrite is true; with
                        // OverWrite false an existing file is left as it is.
                        if ((File.Exists(entryDirectory + fileName) && OverWrite) || (!File.Exists(entryDirectory + fileName)))
                        {
                            using (FileStream streamWriter = File.Create(entryDirectory + fileName))
                            {
                                int size = 2048;
                                byte[] data = new byte[2048];
                                while (true)
                                {
                                    // Read returns bytes of the current entry only and 0 at its
                                    // end, so this loop copies exactly one entry in chunks of up
                                    // to 2048 bytes.
                                    size = s.Read(data, 0, data.Length);
                                    if (size > 0)
                                        streamWriter.Write(data, 0, size);
                                    else
                                        break;
                                }

                                streamWriter.Close();
                            }
                        }
                    }
                }

                s.Close();
            }
        }

        /// <summary>
        /// 比对版本号，返回 1 ：版本号大于等于6.1.13631；返回 -1：小于。
        /// </summary>
        /// <param name="AsVer1">版本号</param>
        /// <returns></returns>
        public static int CompareVersion(string AsVer1)
        {
            // Examples: "6.1.20000" or "7.0" gives 1, "6.0.99999" gives -1, and "6.1" gives -1
            // because its undefined build part ranks below 13631; null or text System.Version
            // cannot parse throws.
            System.Version ver1 = new System.Version(AsVer1);
            System.Version ver2 = new System.Version("6.1.13631");
            if (ver1 >= ver2)
            {
                return 1;
            }
            else if (ver2 > ver1)
            {
                return -1;
            }
            else return 0;

        }
    }

    public static class CustomExtensions
    {
        /// <summary>
        /// 日期项相减获取耗时
        /// </summary>
        /// <param name="dateTime1">较小日期项</param>
        /// <param name="dateTime2">较大时间项</param>
        /// <returns>耗时描述字符串</returns>
        public static string DateDiff(this DateTime dateTime1, DateTime dateTime2)
        {
            string dateDiff = string.Empty;
            // Duration makes the span absolute, so swapping the arguments gives the same text;
            // ts.Hours, ts.Minutes and the rest are parts within their larger unit, not totals.
            TimeSpan ts = (dateTime2 - dateTime1).Duration();
            // Text starts at the largest non-zero unit and lists every smaller one, zero-padded;
            // e.g. 1 day 2 h 3 min 4 s 5 ms gives "1 天 02 小时 03 分 04 秒 005 毫秒", and 90 s gives "01
            // 分 30 秒 000 毫秒".
            if (ts.Days > 0)
            {
                dateDiff = ts.Days.ToString() + " 天 " + ts.Hours.ToString().PadLeft(2, '0') + " 小时 "
                  + ts.Minutes.ToString().PadLeft(2, '0') + " 分 " + ts.Seconds.ToString().PadLeft(2, '0') + " 秒 " + ts.Milliseconds.ToString().PadLeft(3, '0') + " 毫秒";
            }
            else if (ts.Hours > 0)
            {
                dateDiff = ts.Hours.ToString().PadLeft(2, '0') + " 小时 "
                  + ts.Minutes.ToString().PadLeft(2, '0') + " 分 " + ts.Seconds.ToString().PadLeft(2, '0') + " 秒 " + ts.Milliseconds.ToString().PadLeft(3, '0') + " 毫秒";
            }
            else if (ts.Minutes > 0)
            {
                dateDiff = ts.Minutes.ToString().PadLeft(2, '0') + " 分 " + ts.Seconds.ToString().PadLeft(2, '0') + " 秒 " + ts.Milliseconds.ToString().PadLeft(3, '0') + " 毫秒";
            }
            else if (ts.Seconds > 0)
            {
                dateDiff = ts.Seconds.ToString().PadLeft(2, '0') + " 秒 " + ts.Milliseconds.ToString().PadLeft(3, '0') + " 毫秒";
            }
            else if (ts.Milliseconds > 0)
            {
                // Only this branch is unpadded, e.g. 7 ms gives "7 毫秒"; spans under one
                // millisecond, equal times included, return an empty string.
                dateDiff = ts.Milliseconds.ToString() + " 毫秒";
            }
            return dateDiff;
        }

    }
}
