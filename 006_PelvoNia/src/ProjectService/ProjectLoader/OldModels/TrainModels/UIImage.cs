/*
 * Pairs a maximum score and a maximum uncertainty with their maps, each a flat list of doubles.
 */
using System.Collections.Generic;

namespace PelvoNia.ProjectService.ProjectLoader.OldModels.TrainModels
{
	public interface UIImage
	{
		double MaxScore { get; set; }
		List<double> ProbMap { get; set; }
		double MaxUncertainty { get; set; }
		List<double> UncertaintyMap { get; set; }
	}
}
