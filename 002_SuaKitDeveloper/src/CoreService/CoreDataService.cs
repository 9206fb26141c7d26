/*
 * Holds a training service and an evaluation service reference, and the empty constructor assigns
 * neither.
 */
using CyteVel.CoreService.Base;

namespace CyteVel.CoreService
{
    public class CoreDataService
    {

        private ITrainService _trainer;

        private IEvaluateService _evaluater;

        public CoreDataService()
        {
        }
    }
}
