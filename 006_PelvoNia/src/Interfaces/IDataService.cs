using DalmeDor.Model.ProjectData;
using OpenCvSharp;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Windows.Controls;

namespace PelvoNia.Interfaces
{
    /// <summary>
    /// 데이터 관리에 사용되는 인터페이스
    /// </summary>
    public interface IDataService
    {
        /// <summary>
        /// ProjectInfo can be both read and replaced through this interface.
        /// </summary>
        ProjectInfoModel ProjectInfo { get; set; }

        /// <summary>
        /// 우클릭 메뉴 데이터를 생성합니다.
        /// </summary>
        List<ContextMenuModel> GetMenu();

        /// <summary>
        /// Set를 삭제한다.
        /// </summary>
        void ClearSet(List<ImageModel> images);

        /// <summary>
        /// 레이블을 삭제한다.
        /// </summary>
        void ClearLabel(List<ImageModel> images);

        /// <summary>
        /// This is the pixel-wise counterpart of ClearLabel and takes the same image list.
        /// </summary>
        void ClearPixelWiseLabel(List<ImageModel> images);

        /// <summary>
        /// 마스크를 삭제한다.
        /// </summary>
        void ClearMask(List<ImageModel> images);

        /// <summary>
        /// 클래스 정보를 초기화
        /// </summary>
        void ClassInit(ClassInfoModel classInfo);

        /// <summary>
        /// 일괄처리를 실행합니다.
        /// </summary>
        void UpdateDataInfo(DataInfoModel model, List<ImageModel> imageDatas);

        /// <summary>
        /// 클래스 정보 변경
        /// </summary>
        void UpdataClassInfo(
                ObservableCollection<ClassModel> before,
                ObservableCollection<ClassModel> changed,
                List<System.Guid> after,
                List<ImageModel> images,
                ClassInfoModel classInfo);

        /// <summary>
        /// Class의 사용수 변경
        /// </summary>
        void UpdateClassCount(List<ImageModel> images, ClassInfoModel info);

        /// <summary>
        /// 이미지 사이즈 확인
        /// </summary>
        bool ImageSizeCheck(Mat image, int minWidht, int minHeight, int maxWidth, int maxHeight, double maxPixelCount);

        /// <summary>
        /// 확장 메뉴 아이템 구성
        /// </summary>
        List<MoreMenuItemModel> SetMoreItems();

        /// <summary>
        /// 이미지 리사이즈 화면의 축소 비율 최대/최소 구하기
        /// </summary>
        double GetResizeRatioMinScale(ResizeRatioTarget mode, ProjectInfoModel info, int imageWidth, int imageHeight);
        /// <summary>
        /// This is the counterpart of GetResizeRatioMinScale and takes the same target mode,
        /// project and image size.
        /// </summary>
        double GetResizeRatioMaxScale(ResizeRatioTarget mode, ProjectInfoModel info, int imageWidth, int imageHeight);

        /// <summary>
        /// Both arguments are optional and default to null, so this can be called with none.
        /// </summary>
        int[] InitColumns(DataGrid dataGrid = null, ProjectInfoModel info = null);
        /// <summary>
        /// isModelCapacity defaults to false when omitted.
        /// </summary>
        int[] InitResizeColumns(DataGrid dataGrid = null, bool isModelCapacity = false);

        /// <summary>
        /// isDetection tells the implementation whether the evaluation data belongs to a detection
        /// project.
        /// </summary>
        void SetEvaluateData(ImageModel selectedImage, EvaluateDataModel evaluateData, bool isDetection);
    }
}
