/*
 * Declares an internal detection evaluate class holding only an empty constructor.
 */
namespace CyteVel.CoreService.Base.Detection
{
    class DetectionEvaluateService
    {
        public DetectionEvaluateService()
        {

        }
    }
}
