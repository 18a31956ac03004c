using System;
using System.Collections.Generic;
using System.IO;
using Vallerio.AppSettings;
using Xunit;

namespace VelnoRio.Tests
{
    public class AppSettingsTests
    {
        public class Item
        {
            public string Name { get; set; } = string.Empty;
            public int Value { get; set; }
        }

        // Shaped like the programs' settings classes (ApplicationSettings, TimerManager, ArchiveManifest).
        public class Cfg
        {
            public string Code { get; set; } = string.Empty;
            public DateTime LastCheck { get; set; }
            public double Ratio { get; set; }
            public DayOfWeek Day { get; set; }
            public int[] Numbers { get; set; } = new int[0];
            public string[] Codes { get; set; } = new string[0];
            [IListObjectTypeAttributes(typeof(Item))]
            public List<Item> Items { get; set; } = new List<Item>();
            public Item Nested { get; set; } = new Item();
            public Item[] Slots { get; set; } = new Item[0];
            [NotSaveableAttributes]
            public string Transient { get; set; } = "default";
        }

        [Fact]
        public void WritesAndReadsBackASettingsFile()
        {
            string file = Path.Combine(Path.GetTempPath(), Guid.NewGuid() + ".xml");
            try
            {
                var missing = Assert.Throws<SettingsException>(() => ComplexSettings.Read(file, new Cfg()));
                Assert.Equal(SettingsException.ErrorType.FileNotFoundException, missing.ExceptionType);

                var src = new Cfg { Code = "A,B", LastCheck = new DateTime(2020, 1, 2, 3, 4, 5), Ratio = 1.5, Day = DayOfWeek.Friday,
                    Numbers = new[] { 1, 2, 3 }, Codes = new[] { "x", "y" }, Transient = "changed",
                    Nested = new Item { Name = "n", Value = 7 }, Slots = new[] { new Item { Name = "s0" }, new Item { Name = "s1", Value = 1 } } };
                src.Items.Add(new Item { Name = "i0", Value = 10 });
                src.Items.Add(new Item { Name = "i1", Value = 11 });
                ComplexSettings.Write(file, src);
                ComplexSettings.Write(file, src); // a second save replaces the section

                var dst = new Cfg();
                ComplexSettings.Read(file, dst);
                Assert.Equal("A,B", dst.Code);
                Assert.Equal(src.LastCheck, dst.LastCheck);
                Assert.Equal(1.5, dst.Ratio);
                Assert.Equal(DayOfWeek.Friday, dst.Day);
                Assert.Equal(new[] { 1, 2, 3 }, dst.Numbers);
                Assert.Equal(new[] { "x", "y" }, dst.Codes);
                Assert.Equal(new[] { "i0:10", "i1:11" }, dst.Items.ConvertAll(i => i.Name + ":" + i.Value));
                Assert.Equal("n", dst.Nested.Name);
                Assert.Equal(7, dst.Nested.Value);
                Assert.Equal(new[] { "s0", "s1" }, Array.ConvertAll(dst.Slots, i => i.Name));
                Assert.Equal("default", dst.Transient);

                // an array of classes left null is not written, so reading keeps the slots there are
                ComplexSettings.Write(file, new Cfg { Slots = null });
                ComplexSettings.Read(file, dst);
                Assert.Equal(new[] { "s0", "s1" }, Array.ConvertAll(dst.Slots, i => i.Name));

                // empty arrays saved by Write read back as empty arrays
                ComplexSettings.Write(file, new Cfg());
                ComplexSettings.Read(file, dst);
                Assert.Empty(dst.Numbers);
                Assert.Empty(dst.Codes);
                Assert.Empty(dst.Items);
            }
            finally { File.Delete(file); }
        }
    }
}
