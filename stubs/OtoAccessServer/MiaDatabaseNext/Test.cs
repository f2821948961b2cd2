// Stands in for the OtoAccess host's test record, as the database client's Test reads and writes it.
using System.IO;
using SELDAVEX.Common.DatabaseInterface;

namespace ZALNERO.Common.MiaDatabaseNext
{
    /// <summary>A test with its name, settings and result data, kept in the host's memory.</summary>
    public class Test : EternalMarshalByRefObject, ZALNERO.Common.DatabaseInterface.ITest
    {
        private MemoryStream data;

        public string Name { get; set; }
        public string TestSettings { get; set; }

        /// <summary>The result data; a stream that is set is copied into the host.</summary>
        public Stream Data
        {
            get { return this.data; }
            set
            {
                this.data = new MemoryStream();
                value.CopyTo(this.data);
            }
        }
    }
}
