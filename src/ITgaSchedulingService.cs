/*
 * Scheduling contract extended with a settable saved weight-calibration item.
 */
using CalroVex.MercuryCommonSchedulingService;

namespace CalroVex.TGASchedulingService
{
	public interface ITgaSchedulingService : ISchedulingService
	{
        SavedWeightCal WeightCalItem { get; set; }
    }
}
