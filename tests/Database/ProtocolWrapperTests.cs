/*
 * Checks that a ProtocolWrapper survives a trip through its byte form and through a file with its
 * settings bytes and three ids intact, that its stream form carries the same bytes as its byte
 * array, and that FromByteArray answers null rather than throwing for data it cannot read and for
 * null.
 */
using System;
using System.IO;
using System.Text;
using SELDAVEX.Database.OtoAccessDatabaseNext;
using Xunit;

namespace Tests.Database
{
    public class ProtocolWrapperTests
    {
        [Fact]
        public void RoundTripsThroughBytesAndFileAndBadDataGivesNull()
        {
            var wrapper = new ProtocolWrapper
            {
                InnerSettings = Encoding.UTF8.GetBytes("<Protocol><Settings /></Protocol>"),
                UniqueId = Guid.NewGuid(),
                ModuleId = Guid.NewGuid(),
                ApplicationId = Guid.NewGuid(),
                Name = "TEOAE Diagnostic"
            };
            // The file trip below starts from this copy, not from the original, so a field lost by
            // FromByteArray or by the copy constructor shows up in the asserts on fromFile.
            ProtocolWrapper fromBytes = ProtocolWrapper.FromByteArray(wrapper.ToByteArray());
            var copy = new MemoryStream();
            wrapper.ToStream().CopyTo(copy);
            // Both serialisations must give identical bytes, so they stay interchangeable.
            Assert.Equal(wrapper.ToByteArray(), copy.ToArray());
            string path = Path.GetTempFileName();
            try
            {
                // GetTempFileName has already created an empty file, so Tofile overwrites it; the
                // finally block deletes it even when an assert fails.
                new ProtocolWrapper(fromBytes).Tofile(path);
                ProtocolWrapper fromFile = ProtocolWrapper.FromFile(path);
                Assert.Equal(wrapper.InnerSettings, fromFile.InnerSettings);
                Assert.Equal(wrapper.UniqueId, fromFile.UniqueId);
                Assert.Equal(wrapper.ModuleId, fromFile.ModuleId);
                Assert.Equal(wrapper.ApplicationId, fromFile.ApplicationId);
                Assert.Equal(wrapper.Name, fromFile.Name);
            }
            finally
            {
                File.Delete(path);
            }

            // An id that is not a Guid must make the parse give null, not throw.
            Assert.Null(ProtocolWrapper.FromByteArray(Encoding.UTF8.GetBytes("<Settings><UniqueId>no guid</UniqueId></Settings>")));
            Assert.Null(ProtocolWrapper.FromByteArray(null));
        }
    }
}
