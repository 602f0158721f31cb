/*
 * xUnit makes a new instance for each test, so each test writes to its own empty temp file.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Runtime.Serialization;
using Xunit;

namespace faxnavi
{
    public class CompressTests
    {
        readonly Compress compress = new Compress();
        readonly string path = Path.GetTempFileName();

        [Fact]
        public void WriteThenReadRestoresCompressedList()
        {
            var text = new List<string> { new string('a', 10000) };
            compress.WriteWithCompress(path, text);

            // Ten thousand repeated characters must shrink below 1000 bytes, so plain
            // serialization without compression would fail here.
            Assert.True(new FileInfo(path).Length < 1000);
            Assert.Equal(text, compress.ReadWithDecompress(path));
        }

        [Fact]
        public void ReadRefusesTypeOutsideAllowedOnes()
        {
            // Writing a Version succeeds, and only reading it back throws.
            compress.WriteWithCompress(path, new Version(1, 2));
            Assert.Throws<SerializationException>(() => compress.ReadWithDecompress(path));
        }

        [Fact]
        public void WriteOfUnserializableObjectKeepsExistingFile()
        {
            File.WriteAllText(path, "old");

            // The file must still read "old" afterwards, so a failed serialization must not
            // overwrite it.
            Assert.Throws<SerializationException>(() => compress.WriteWithCompress(path, new { A = 1 }));
            Assert.Equal("old", File.ReadAllText(path));
        }
    }
}
