/*
 * Declares a total image count together with a list of trained rows.
 */
using System.Collections.Generic;

namespace PelvoNia.ProjectService.ProjectLoader.OldModels.TrainModels.TrainModels
{
	public interface ITrainedInfo
	{
		int TotalImageCnt { get; set; }
		List<TrainedRowModel> TrainSetList { get; set; }
	}
}
