/*
 * Declares a single parameterless Action event named Connected, for implementers to raise.
 */
using System;

namespace SELDAVEX.Database.OtoAccessDatabaseNext
{
    public interface IOtoAccessEvents
    {
        event Action Connected;
    }
}
