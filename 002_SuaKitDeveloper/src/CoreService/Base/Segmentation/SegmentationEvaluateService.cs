/*
 * Declares an internal segmentation evaluate class holding only an empty constructor.
 */
namespace CyteVel.CoreService.Base.Segmentation
{
    class SegmentationEvaluateService
    {
        public SegmentationEvaluateService()
        {

        }
    }
}
