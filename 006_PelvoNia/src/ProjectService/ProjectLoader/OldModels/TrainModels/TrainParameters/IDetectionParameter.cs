/*
 * Declares a settable list of anchor sizes, each a SizeModel from the drawing models namespace.
 */
using System.Collections.Generic;
using PelvoNia.ProjectService.ProjectLoader.OldModels.DrawingModels;

namespace PelvoNia.ProjectService.ProjectLoader.OldModels.TrainModels.TrainParameters
{
	public interface IDetectionParameter
	{
		List<SizeModel> AnchorList { get; set; }
	}
}
