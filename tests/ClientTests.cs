using System.Collections.Generic;
using System.IO;
using Bigdesk8.Data;
using ICSharpCode.SharpZipLib.Zip;
using Xunit;
using DataUtility = Minetro.Sczj.DataUtility;
using DataRelation = Bigdesk8.Data.DataRelation;

namespace SGTSC.Tests
{
    public class ClientTests
    {
        // Every Read* call of WebServiceDAL sends its filter list as two JSON rows: the values, then each
        // item's relation; an empty value goes as "" and an unset relation as Equal.
        [Fact]
        public void FilterListGoesAsValueRowAndRelationRow()
        {
            var list = new List<IDataItem>();
            DataUtility.AddDataItem(list, "xmid", "X1", DataRelation.Equal);
            DataUtility.AddDataItem(list, "UserType", "1", DataRelation.GreaterEqual);
            DataUtility.AddDataItem(list, "gfmc", "", DataRelation.Like);
            DataUtility.AddDataItem(list, "Datastate", "10");

            string json = DataUtility.ToJson(DataUtility.ToDataTable(list));

            Assert.Equal("[{\"xmid\":\"X1\",\"UserType\":\"1\",\"gfmc\":\"\",\"Datastate\":\"10\"},"
                + "{\"xmid\":\"Equal\",\"UserType\":\"GreaterEqual\",\"gfmc\":\"Like\",\"Datastate\":\"Equal\"}]", json);
        }

        // The Update* wrappers read the caller's JSON back into items before sending it on.
        [Fact]
        public void FilterJsonReadsBackIntoItems()
        {
            var list = new List<IDataItem>();
            DataUtility.AddDataItem(list, "gfbh", "GB 500", DataRelation.Like);
            DataUtility.AddDataItem(list, "sclc", "2", DataRelation.Equal);

            List<IDataItem> back = DataUtility.ToDataItemNew(DataUtility.ToDataTable(DataUtility.ToJson(DataUtility.ToDataTable(list))));

            Assert.Equal(2, back.Count);
            Assert.Equal("gfbh", back[0].ItemName);
            Assert.Equal("GB 500", back[0].ItemData);
            Assert.Equal(DataRelation.Like, back[0].ItemRelation);
            Assert.Equal("2", back[1].ItemData);
        }

        // Plugin packages are unzipped into the plugin folder; with OverWrite false a file already there
        // is kept, and a missing target folder is refused.
        [Fact]
        public void UnZipExtractsEntriesAndKeepsExistingWhenNotOverwriting()
        {
            string dir = Path.Combine(Path.GetTempPath(), "unzip_" + System.Guid.NewGuid().ToString("N"));
            string target = Path.Combine(dir, "out");
            Directory.CreateDirectory(target);
            string zip = Path.Combine(dir, "p.zip");
            using (var zs = new ZipOutputStream(File.Create(zip)))
            {
                foreach (var e in new[] { new[] { "a.txt", "A" }, new[] { "b.txt", "B" } })
                {
                    zs.PutNextEntry(new ZipEntry(e[0]));
                    byte[] data = System.Text.Encoding.UTF8.GetBytes(e[1]);
                    zs.Write(data, 0, data.Length);
                }
            }

            DataUtility.UnZip(zip, target, null);
            File.WriteAllText(Path.Combine(target, "a.txt"), "kept");
            DataUtility.UnZip(zip, target, null, false);

            Assert.Equal("kept", File.ReadAllText(Path.Combine(target, "a.txt")));
            Assert.Equal("B", File.ReadAllText(Path.Combine(target, "b.txt")));
            Assert.Throws<FileNotFoundException>(() => DataUtility.UnZip(zip, Path.Combine(dir, "missing"), null));
            Directory.Delete(dir, true);
        }
    }
}
