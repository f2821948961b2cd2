/*
 * Flags for the criteria a DP test point failed. Each member is its own bit, so one point can
 * carry several failures.
 */
using System;

namespace ZALNERO.Common.GeneralHardware.OAE
{
    /// <summary>The criteria a DP test point failed.</summary>
    [Flags]
    public enum DPCriteria
    {
        None = 0,
        NotAcceptedL1L2 = 1,
        NotAcceptedNoise = 2,
        NotAcceptedLevelDifference = 4,
        NotAcceptedStability = 8,
        Reliability = 16,
        DistortionLimit = 32,
        MinimumLevel = 64,
        Stability = 128,
    }
}
