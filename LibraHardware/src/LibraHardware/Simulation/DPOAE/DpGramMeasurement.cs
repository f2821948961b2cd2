/*
 * Adds DP-gram points for the simulated DPOAE test. Each DPGramPoint becomes an ExecutionPoint
 * whose F1, F2 and DP bin indices come from the point's own F2 and the measurement's F2F1Ratio,
 * which must be set before points are added.
 */
using System;
using ZALNERO.Common.GeneralHardware;
using ZALNERO.Common.GeneralHardware.OAE;
using ZALNERO.Libra.Common.LibraHardware.Oae;

namespace ZALNERO.Libra.Common.LibraHardware.Simulation.DPOAE
{

    internal class DpGramMeasurement :DpCommonMeasurement
    {

        public DpGramMeasurement(IHardware hardware) : base(hardware)
        {
        }

        public override void AddMeasurePoint(DPGramPoint point)
        {
            // For F2 2000 and ratio 1.22, f1 is about 1639.3 and 2*f1-f2 about 1278.7, giving
            // DpBin 237, F1Bin 304 and F2Bin 371.
            var ep = new ExecutionPoint
            {
                Guid = point.FrequencyGuid,
                F2 = point.F2,
                Mandatory = point.Mandatory,
                MinimumResidualNoise = point.ResidualNoise,
                MaximumTestPointTime = MaxTestPointTime,
                MinimumLevel = point.MinimumLevel,
                ReliabilityToHardware = ReliabilityToHardware,
                F2F1Ratio = F2F1Ratio,
                SignalNoiseRelation = point.SignalNoiseRelation,
                Stability = point.Stability,
                TestSequence = ExecutionPoints.Count > 0 ? ExecutionPoint.Sequence.AddPoint : ExecutionPoint.Sequence.NewSequence,
                PointType = ExecutionPoint.Type.DPGram,
                DpBin = (int)((2 * (point.F2 / F2F1Ratio) - point.F2) / BinWidth), // CorrectedF2 = 2*f1-f2, f1 = f2/f2f1Ratio
                F1Bin = (int)(point.F2 / F2F1Ratio / BinWidth),
                F2Bin = (int)(point.F2 / 5.3833f),
                BinWidth = BinWidth
            };

            ExecutionPoints.Add(ep);
        }

    public override int MeasurementId => 196609;

    public override Type GetInterfaceType => typeof(IDpGramMeasurement);


    }
}
