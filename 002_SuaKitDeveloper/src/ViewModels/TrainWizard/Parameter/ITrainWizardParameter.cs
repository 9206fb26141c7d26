/*
 * Declares a single parameterless Init method for train wizard parameters.
 */
namespace CyteVel.ViewModels.TrainWizard.Parameter
{
    public interface ITrainWizardParameter
    {
        void Init();
    }
}
