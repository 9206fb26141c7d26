using CyteVel.ViewModels;

namespace CyteVel.CoreService.Base
{
    /// <summary>
    /// Common part of service class make train parameter.
    /// </summary>
    internal interface ITrainService
    {
        /// <summary>
        /// make train cofig.
        /// </summary>
        object GetTrainConfig(ProjectUnitViewModel project);

        /// <summary>
        /// make train data
        /// </summary>
        object GetTrainData(ProjectUnitViewModel project);

        /// <summary>
        /// make train image.
        /// </summary>
        bool SetTrainImage(object trainData, ProjectUnitViewModel project);

        /// <summary>
        /// make json-string from project labels.
        /// </summary>
        string GetJsonStringFromLabels(ProjectUnitViewModel project);

        /// <summary>
        /// Use trainer.
        /// </summary>
        object GetTrainer();
    }
}
