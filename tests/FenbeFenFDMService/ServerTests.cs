/*
 * Tests for the FenbeFen_FDM_Service server library, each standing alone. DataCompressionServices
 * is checked for Lzjb1024 packing and unpacking, for plain copying with None and for refusing
 * Deflate, together with its result codes for data that does not fit and for corrupt input.
 * StreamWrapper is checked reading through an IStreamReader or a plain stream, and failing after
 * Dispose. Helpers are checked that clone users, label service roles and fill an AppDomainSetup's
 * PrivateBinPath from a folder tree built under the temp directory.
 */
using System;
using System.ComponentModel;
using System.IO;
using System.Linq;
using FenbeFen_FDM_Service.Server;
using FenbeFen_FDM_Service.Server.Algorithms.DataCompression;
using FenbeFen_FDM_Service.Server.ApplicationDomain;
using FenbeFen_FDM_Service.Server.IO;
using FenbeFen_FDM_Service.Server.Services;
using FenbeFen_FDM_Service.Server.Users;
using Xunit;

namespace Tests.FenbeFenFDMService
{
    public class DataCompressionTests
    {
        [Fact]
        public void Lzjb1024RoundTripShrinksRepeatedData()
        {
            // 2000 bytes that repeat "abcdefgh", with every 500-byte block raised by i / 500, so i
            // = 0 gives 'a' and i = 500 gives 'b'. That is four runs of an 8-byte pattern, which
            // the test demands pack into at most 500 bytes.
            byte[] source = Enumerable.Range(0, 2000).Select(i => (byte)("abcdefgh"[i % 8] + i / 500)).ToArray();
            byte[] packed = new byte[source.Length];
            int packedCount = DataCompressionServices.Compress(DataCompressionAlgorithm.Lzjb1024, source, 0, source.Length, packed, 0, packed.Length);
            Assert.InRange(packedCount, 1, source.Length / 4);
            // Unpacking starts at offset 3 of a buffer three bytes longer, so the check also
            // covers the output offset. The three leading zeros are dropped before comparing, and
            // Decompress must return 0 here, the success code, against -1 for bad input below.
            byte[] unpacked = new byte[source.Length + 3];
            Assert.Equal(0, DataCompressionServices.Decompress(DataCompressionAlgorithm.Lzjb1024, packed, 0, packedCount, unpacked, 3, source.Length));
            Assert.Equal(source, unpacked.Skip(3).ToArray());
        }

        [Fact]
        public void Lzjb1024ReportsDataThatDoesNotFitAndCorruptInput()
        {
            byte[] noise = new byte[500];
            new Random(7).NextBytes(noise);
            // Random bytes don't shrink; into an output no bigger than the input, Compress is
            // expected to return exactly the input length.
            Assert.Equal(noise.Length, DataCompressionServices.Compress(DataCompressionAlgorithm.Lzjb1024, noise, 0, noise.Length, new byte[noise.Length], 0, noise.Length));
            // A first item that is a match pointing before the start of the output.
            byte[] corrupt = { 0x01, 0x00, 0x05 };
            // -1 is the result expected for corrupt input.
            Assert.Equal(-1, DataCompressionServices.Decompress(DataCompressionAlgorithm.Lzjb1024, corrupt, 0, corrupt.Length, new byte[10], 0, 10));
            // Input that ends after one literal while ten bytes are expected.
            byte[] truncated = { 0x00, 0x41, 0x42 };
            // An input length of 2 makes Decompress see only the first two bytes of the array, so
            // the stream stops far short of the ten bytes asked for.
            Assert.Equal(-1, DataCompressionServices.Decompress(DataCompressionAlgorithm.Lzjb1024, truncated, 0, 2, new byte[10], 0, 10));
        }

        [Fact]
        public void NoneCopiesAndDeflateIsRefused()
        {
            byte[] source = { 1, 2, 3, 4 };
            byte[] copy = new byte[6];
            // None copies the four bytes to offset 2 of the output and returns their count,
            // leaving the first two bytes untouched.
            Assert.Equal(4, DataCompressionServices.Compress(DataCompressionAlgorithm.None, source, 0, 4, copy, 2, 4));
            Assert.Equal(new byte[] { 0, 0, 1, 2, 3, 4 }, copy);
            // Assert.Throws matches the exact type, so Deflate must throw Exception itself, not a
            // subclass, in both directions.
            Assert.Throws<Exception>(() => DataCompressionServices.Compress(DataCompressionAlgorithm.Deflate, source, 0, 4, copy, 0, 6));
            Assert.Throws<Exception>(() => DataCompressionServices.Decompress(DataCompressionAlgorithm.Deflate, source, 0, 4, copy, 0, 6));
        }
    }

    public class StreamWrapperTests
    {
        /// <summary>
        /// Hands out at most two bytes per ReadData call and counts the calls, so a test can tell
        /// whether and how often the wrapper read through ReadData.
        /// </summary>
        private class ChunkReader : MemoryStream, IStreamReader
        {
            public ChunkReader(byte[] data) : base(data) { }
            public int Calls;
            public byte[] ReadData(int count)
            {
                Calls++;
                byte[] bytes = new byte[Math.Min(count, 2)];
                int read = Read(bytes, 0, bytes.Length);
                return bytes.Take(read).ToArray();
            }
        }

        [Fact]
        public void ReadsThroughStreamReaderOrPlainStream()
        {
            ChunkReader reader = new ChunkReader(new byte[] { 1, 2, 3 });
            byte[] buffer = new byte[4];
            using (StreamWrapper wrapper = new StreamWrapper(reader))
            {
                // Asking for three bytes at offset 1 gives only the two that one ReadData call
                // returned.
                Assert.Equal(2, wrapper.Read(buffer, 1, 3));
                Assert.Equal(new byte[] { 0, 1, 2, 0 }, buffer);
                Assert.Equal(new byte[] { 3 }, wrapper.ReadData(5));
            }
            // Three counted calls show the wrapper went through ReadData for both Read and
            // ReadData, instead of the MemoryStream's own Read.
            Assert.Equal(3, reader.Calls);

            using (StreamWrapper wrapper = new StreamWrapper(new MemoryStream(new byte[] { 5, 6, 7 })))
            {
                // Read on a plain stream fills three of the four bytes asked for; ReadData at the
                // end then gives an empty array, not null.
                Assert.Equal(3, wrapper.Read(buffer, 0, 4));
                Assert.Equal(new byte[0], wrapper.ReadData(2));
            }
        }

        [Fact]
        public void UseAfterDisposeThrows()
        {
            StreamWrapper wrapper = new StreamWrapper(new MemoryStream(new byte[] { 1 }));
            wrapper.Dispose();
            Assert.Throws<ObjectDisposedException>(() => wrapper.Read(new byte[1], 0, 1));
            Assert.Throws<ObjectDisposedException>(() => wrapper.ReadData(1));
            // Even reading Position is refused once the wrapper is disposed.
            Assert.Throws<ObjectDisposedException>(() => wrapper.Position);
        }
    }

    public class ServerHelpersTests
    {
        [Fact]
        public void DeepCloneAndUserCloneShareNothing()
        {
            User user = new User { iID = 5, cUserName = "ivanov", cDescription = "d", Role = UserRole.Administrator };
            User[] users = { user };
            // Copies are made both ways, by DeepClone over the array and by Clone on the user;
            // each must be a new object with the same id, name and role.
            User[] copies = users.DeepClone();
            User copy = user.Clone();
            foreach (User other in new[] { copies[0], copy })
            {
                Assert.NotSame(user, other);
                Assert.Equal(UserRole.Administrator, other.Role);
                Assert.Equal("ivanov", other.cUserName);
                Assert.Equal(5, other.iID);
            }
            // Renaming the array copy leaves the original's name alone.
            copies[0].cUserName = "petrov";
            Assert.Equal("ivanov", user.cUserName);
        }

        [Fact]
        public void RoleConverterLabelsRolesAndGivesNullForOthers()
        {
            TypeConverter converter = new ServiceUserRoleConverter(typeof(ServiceUserRoleEnum));
            // Roles convert to display labels, Cash to "Kassenwesen"; Undefined has no label and
            // gives null.
            Assert.Equal("Kassenwesen", converter.ConvertTo(ServiceUserRoleEnum.Cash, typeof(string)));
            Assert.Equal("Administrator", converter.ConvertTo(ServiceUserRoleEnum.Administrator, typeof(string)));
            Assert.Null(converter.ConvertTo(ServiceUserRoleEnum.Undefined, typeof(string)));
        }

        [Fact]
        public void SetupDomainListsEverySubFolder()
        {
            // A fresh folder under the temp path, named by a Guid in "N" form (32 hex digits), so
            // runs don't collide; it holds a, a/b and c.
            string root = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(Path.Combine(root, "a", "b"));
            Directory.CreateDirectory(Path.Combine(root, "c"));
            try
            {
                AppDomainSetup setup = new AppDomainSetup { ApplicationBase = root };
                DomainSetup.SetupDomain(setup);
                // PrivateBinPath is expected as full paths each ended by ';', so splitting leaves
                // an empty last part. The rest must be exactly a, a/b and c under root, with
                // nested folders included and root itself left out. They may come in any order,
                // hence both sides are sorted.
                string[] parts = setup.PrivateBinPath.Split(';');
                Assert.Equal("", parts.Last());
                Assert.Equal(new[] { "a", Path.Combine("a", "b"), "c" }.Select(p => Path.Combine(root, p)).OrderBy(p => p),
                    parts.Take(parts.Length - 1).OrderBy(p => p));
            }
            finally
            {
                // The recursive delete runs whether or not the asserts passed.
                Directory.Delete(root, true);
            }
        }
    }
}
