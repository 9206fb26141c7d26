using System.Collections.Generic;

namespace PelvoNia.ProjectService.ProjectLoader.OldModels.TrainModels
{
    /// <summary>
    /// 이미지 데이터의 인터페이스
    /// </summary>
    public interface IImageBase
    {
        /// <summary>
        /// 그리드 인덱스
        /// </summary>
        int Num { get; set; }

        /// <summary>
        /// 이미지 리스트 상의 인덱스
        /// </summary>
        int Idx { get; set; }

        /// <summary>
        /// 멀티 모드에서 그룹 인덱스
        /// </summary>
        int GroupIdx { get; set; }

        /// <summary>
        /// 파일명
        /// </summary>
        string FileName { get; set; }

        /// <summary>
        /// 파일 전체 경로
        /// </summary>
        string FilePath { get; set; }

        /// <summary>
        /// 이미지 가로폭
        /// </summary>
        int ImageWidth { get; set; }

        /// <summary>
        /// 이미지 세로폭
        /// </summary>
        int ImageHeight { get; set; }

        /// <summary>
        /// 채널 수
        /// </summary>
        int ImageChannel { get; set; }

        /// <summary>
        /// 이미지의 비트수
        /// </summary>
        int ImageDepth { get; set; }

        /// <summary>
        /// 이미지의 사용 형태(Train, Test, Unused, Anormal)
        /// </summary>
        ImageUseType ImageUseType { get; set; }


        /// <summary>
        /// 모델이 이미지를 사용했는지 여부(성능테스트 완료, 모델까지 실제로 파일생성으로 완료된 상태)
        /// IP에서 사용함
        /// </summary>
        bool IsTrained { get; set; }

        /// <summary>
        /// 멀티에 다개의 이미지가 하나의 이미지에 할당되었을 시 이미지 리스트
        /// </summary>
        List<ImageModel> GroupList { get; set; }
    }
}
