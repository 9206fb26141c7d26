/*
 * Holds one project's image list, class list and three train model lists: the plain list and two
 * kept apart under the VL and TSNE suffixes.
 */
namespace PelvoNia.ProjectService.ProjectLoader.OldModels.TrainModels
{
    using System.Collections.Generic;

    /// <summary>
    /// 프로젝트에 관한 데이터
    /// </summary>
    public interface IProjectData {
        /// <summary>
        /// 이미지 리스트
        /// </summary>
        List<ImageModel> ImageList { get; set; }


        List<ClassBaseModel> ClassList { get; set; }

        List<TrainModel> TrainModelList { get; set; }
        List<TrainModel> TrainModelList_VL { get; set; }
        List<TrainModel> TrainModelList_TSNE { get; set; }
    }
}
