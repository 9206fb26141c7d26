namespace PelvoNia.ProjectService.ProjectLoader.OldModels.TrainModels.TrainModels
{
	/// <summary>
	/// Unlike ImageUseType, this enum has no None member, so its default value is Train.
	/// </summary>
	public enum TrainedImageSetType
	{
		/// <summary>
		/// 훈련에 사용된 이미지 셋
		/// </summary>
		Train,
		/// <summary>
		/// 훈련 후 테스트에 사용된 이미지 셋
		/// </summary>
		Test,
		/// <summary>
		/// 훈련중 Validation에 사용된 이미지 셋
		/// </summary>
		Validation,
		/// <summary>
		/// 프로젝트에 들어가있는 모든 이미지 셋
		/// </summary>
		Total
	}
}
