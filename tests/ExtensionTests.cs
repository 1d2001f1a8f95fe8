/*
 * xUnit tests for the extension methods: joining and splitting strings, age and ISO week from
 * dates, DataTable building and property copying by reflection, and stream and byte-array round
 * trips. The tests share nothing but temporary folders from SettingScope.TempDir.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;
using ValraLin.FrameWork.Extensions;
using ValraLin.FrameWork.IO;
using Xunit;

namespace ValraLin.FrameWork.Tests
{
    public class ExtensionTests
    {
        public class Person
        {
            public string Name { get; set; }
            public int? Age { get; set; }
            public string Computed => Name + "!";
        }

        [Fact]
        public void StringExtensions_JoinSearchAndSplit()
        {
            Assert.Equal("a,2", "".CommaAdd("a").CommaAdd(2));
            // The trailing ; of the added value is neither doubled nor kept, so x plus y; gives
            // x;y.
            Assert.Equal("x;y", "x".SeparatorAdd("y;", ";", false, true));
            Assert.Equal("a|b", "".SeparatorAdd(new object[] { " a", "b " }, "|", true));
            Assert.Equal("a b", "a".SeparatorAdd(new List<object> { "b" }, " "));
            Assert.True("Hello".ContainsCi("ELL"));
            Assert.True("Hello".ContainsCi(new[] { "q", "LO" }));
            Assert.False("Hello".ContainsCi(new[] { "q" }));
            Assert.Equal("bc", "abc".Right(2));
            // Runs of spaces and a trailing space yield no empty arguments, and the quoted part
            // stays one argument without its quotes.
            Assert.Equal(new[] { "run", "my file.txt", "-x" }, "run  \"my file.txt\" -x ".ToArgs().ToArray());
            // With ; as the separator and ' as the quote, the quoted b;c stays whole and the
            // quoted blank adds nothing.
            Assert.Equal(new[] { "a", "b;c" }, "a;'b;c';' '".ToArgs(';', '\'').ToArray());
            Assert.Empty(((string)null).ToArgs());
        }

        [Fact]
        public void DateTimeExtensions_GiveAgeAndIsoWeek()
        {
            // The thirtieth birthday is tomorrow, so the age is still 29; a future birth date
            // gives 0 rather than a negative age.
            DateTime? birthday = DateTime.Today.AddYears(-30).AddDays(1);
            Assert.Equal(29, birthday.GetAge());
            Assert.Equal(30, ((DateTime?)DateTime.Today.AddYears(-30)).GetAge());
            Assert.Equal(0, ((DateTime?)null).GetAge());
            Assert.Equal(0, ((DateTime?)DateTime.Now.AddDays(2)).GetAge());
            // ISO weeks cross year ends: 30 Dec 2024 is week 1, and 3 Jan 2021 is week 53.
            Assert.Equal(1, new DateTime(2024, 12, 30).WeekNumber());
            Assert.Equal(53, new DateTime(2021, 1, 3).WeekNumber());
            Assert.Equal(10, new DateTime(2024, 3, 7).WeekNumber());
        }

        [Fact]
        public void ObjectAndTypeExtensions_CopyTabulateAndName()
        {
            var table = new List<Person> { new Person { Name = "an", Age = 3 }, new Person { Name = "bo" } }.ToDataTable();
            // A DataColumn cannot have a Nullable type, so int? becomes an int column and the null
            // Age is stored as DBNull.
            Assert.Equal(typeof(int), table.Columns["Age"].DataType);
            Assert.Equal(3, table.Rows[0]["Age"]);
            Assert.Equal(DBNull.Value, table.Rows[1]["Age"]);
            Assert.Equal("an!", table.Rows[0]["Computed"]);

            var target = new Person { Name = "old", Age = 9 };
            target.CopyPropertiesFrom(new Person { Name = "new" });
            Assert.Equal("new", target.Name);
            Assert.Equal(9, target.Age);

            Assert.Equal("IO", typeof(DsFile).NameSpaceLastName());
            Assert.Equal("FrameWork", typeof(General).NameSpaceLastName());
        }

        [Fact]
        public void StreamAndByteArrayExtensions_WriteAndRead()
        {
            var stream = new MemoryStream();
            stream.FromString("héllo");
            var bytes = stream.ToArray();
            Assert.Equal("héllo", StreamExtensions.ToString(new MemoryStream(bytes)));

            var file = Path.Combine(SettingScope.TempDir(), "out.bin");
            File.WriteAllText(file, "longer old content");
            // The file already holds longer text, so reading back exactly héllo shows that the old
            // content is replaced, not partly overwritten.
            bytes.WriteToFile(file);
            Assert.Equal("héllo", File.ReadAllText(file, Encoding.UTF8));
        }
    }
}
