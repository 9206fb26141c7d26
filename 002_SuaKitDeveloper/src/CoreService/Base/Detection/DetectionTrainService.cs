/*
 * Declares an internal detection train class holding only an empty constructor.
 */
namespace CyteVel.CoreService.Base.Detection
{
    class DetectionTrainService
    {
        public DetectionTrainService()
        {

        }
    }
}
