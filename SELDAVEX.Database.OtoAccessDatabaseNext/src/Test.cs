/*
 * Adapts a ZALNERO test record to ITest. Name, Settings and Data read and write through to the
 * wrapped record. PublicData, Image, StatusId, PathologyInfo and EarSideId are held only in this
 * adapter. PropertyExists reports false for every name.
 */
using System;
using System.Collections.Generic;
using System.IO;
using SELDAVEX.Common.DatabaseInterface;
using ZALNERO.Common.DatabaseScheme;

namespace SELDAVEX.Database.OtoAccessDatabaseNext
{
    class Test : EternalMarshalByRefObject, ITest, IPropertyCollection
    {
        private readonly Session ownerSession;
        private readonly ZALNERO.Common.MiaDatabaseNext.Test stdTest;

        public Test(Session ownerSession, ZALNERO.Common.DatabaseInterface.ITest stdTest)
        {
            this.ownerSession = ownerSession;
            // The cast throws InvalidCastException when the given ITest is not the concrete
            // MiaDatabaseNext type.
            this.stdTest = (ZALNERO.Common.MiaDatabaseNext.Test)stdTest;

        }
        public IEnumerable<string> PropertyNames { get; private set; }

        public object this[string propertyName]
        {
            get { throw new NotImplementedException(); }
            set { throw new NotImplementedException(); }
        }

        public bool PropertyExists(string propertyName) { return false; }
        public Type GetPropertyType(string propertyName) { throw new NotImplementedException(); }

        public string Name
        {
            get { return stdTest.Name; }
            set { stdTest.Name = value; }
        }
        public string Settings
        {
            get { return stdTest.TestSettings; }
            set { stdTest.TestSettings = value; }
        }

        public byte[] Data
        {
            get
            {
                byte[] data = null;
                if (stdTest != null && stdTest.Data != null)
                {
                    // Data is cast to MemoryStream, and ToArray copies its full contents whatever
                    // its position; a source stream of any other type throws here.
                    data = ((MemoryStream)stdTest.Data).ToArray();
                }
                return data;
            }
            // A null value throws ArgumentNullException from MemoryStream. The new stream wraps
            // the given array without copying it, so later changes to that array show through.
            set { stdTest.Data = new MemoryStream(value); }
        }

        public int Id { get; private set; }
        
        public string PublicData { get; set; }

        public string Image { get; set; }

        public int StatusId { get; set; }

        public string PathologyInfo { get; set; }

        public int EarSideId { get; set; }

        public ISession Session
        {
            get { throw new NotImplementedException(); }
        }
    }
}
