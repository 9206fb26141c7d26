/*
 * Declares an internal segmentation train class holding only an empty constructor.
 */
namespace CyteVel.CoreService.Base.Segmentation
{
    class SegmentationTrainService
    {
        public SegmentationTrainService()
        {

        }
    }
}
