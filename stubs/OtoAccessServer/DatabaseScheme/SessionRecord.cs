// Stands in for the OtoAccess host's stored session, kept in memory.
using System;
using System.Collections.Generic;
using System.Linq;
using ModuleId = SELDAVEX.Common.DatabaseInterface.ModuleId;
using EternalMarshalByRefObject = SELDAVEX.Common.DatabaseInterface.EternalMarshalByRefObject;
using ZALNERO.Common.DatabaseInterface;

namespace ZALNERO.Common.DatabaseScheme
{
    /// <summary>A session of a client with its protocol and tests.</summary>
    public class SessionRecord : EternalMarshalByRefObject, ISession
    {
        /// <summary>The highest session Id given so far.</summary>
        public static int LastId;

        private int id;

        public int Id
        {
            get { return this.id; }
            set { this.id = value; LastId = Math.Max(LastId, value); }
        }

        public string Name { get; set; }
        public ModuleId ModuleId { get; set; }
        public byte[] Protocol { get; set; }
        public List<MiaDatabaseNext.Test> TestList { get; } = new List<MiaDatabaseNext.Test>();
        public ITest[] Tests => this.TestList.ToArray<ITest>();
    }
}
