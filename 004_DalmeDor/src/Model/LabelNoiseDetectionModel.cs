/*
 * Plain settings record for a label-noise detection request: project key, target data subset,
 * model capacity and a priority flag.
 */
using System;

namespace DalmeDor.Model
{
	public class LabelNoiseDetectionModel
	{
		public enum TargetSet
		{
			None		= 0,
			All			= 1,
			TrainVal	= 2,
			Test		= 3,
		}
		
		public enum ModelCapacity
		{
			None		= 0,
			Normal		= 1,
			Large		= 2,
		}
		
		public Guid ProjectKey { get; set; }
		public TargetSet TargetDataSet { get; set; }
		public ModelCapacity Capacity { get; set; }
		public bool IsHigherPriority { get; set; }
	}
}
