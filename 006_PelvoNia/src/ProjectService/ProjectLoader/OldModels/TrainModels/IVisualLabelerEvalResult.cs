/*
 * Declares a settable list of heatmap paths stored as plain strings.
 */
using System.Collections.Generic;

namespace PelvoNia.ProjectService.ProjectLoader.OldModels.TrainModels
{
	public interface IVisualLabelerEvalResult
	{
		List<string> HeatmapPaths { get; set; }
	}
}
