/*
 * Declares an internal service class whose only member is an empty constructor.
 */
using CyteVel.ViewModels;

namespace CyteVel.CoreService.Base.Classification
{
    class ClassificationEvaluateService
    {
        public ClassificationEvaluateService()
        {

        }
    }
}
