/*
 * Describes a loader that is given a project's version, folders, inspection type and project type.
 * It lists the project's train models and migrates their confusion matrices, test parameters and
 * train image paths; the image path migration takes the regular list and a separate VL list.
 */
namespace PelvoNia.ProjectService.ProjectLoader.Loader
{
    using PelvoNia.ProjectService.ProjectLoader.OldModels.ProjectModels;
    using PelvoNia.ProjectService.ProjectLoader.OldModels.TrainModels;
    using System.Collections.Generic;

    /// <summary>
    /// 프로젝트 train 모델에 대한 로더 인터페이스
    /// </summary>
    public interface IModelDataLoader
    {
        string Version { get; set; }

        string ProjectFolder { get; set; }

        string ImageFolder { get; set; }

        InspectionType InspectionType { get; set; }

        ProjectType ProjectType { get; set; }

        void MigrateConfusionMatrix(IList<TrainModel> trainModels);

        List<TrainModel> GetTrainModelList();

        void MigrateTestParameters(IList<TrainModel> trainModels);

        void MigrateTrainImagePath(IList<TrainModel> trainModels, IList<TrainModel> vl_trainModels);
    }
}
