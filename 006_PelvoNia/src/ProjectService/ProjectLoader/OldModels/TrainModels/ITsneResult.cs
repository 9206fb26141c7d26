/*
 * Declares a settable list of TsneModel positions held by a result.
 */
using System.Collections.Generic;

namespace PelvoNia.ProjectService.ProjectLoader.OldModels.TrainModels
{
	public interface ITsneResult
	{
		List<TsneModel> TsnePositions { get; set; }
	}
}
