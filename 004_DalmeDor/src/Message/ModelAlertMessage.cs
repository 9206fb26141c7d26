using System.Collections.Generic;
using DalmeDor.Model.ProjectData;

namespace DalmeDor.Message
{
    /// <summary>
    /// Tells the model info window about the project's models after a task ended.
    /// </summary>
    public class ModelAlertMessage
    {
        /// <summary>
        /// Set only through the property and not through a constructor, so receivers may see null.
        /// </summary>
        public List<TrainDataModel> NewList { get; set; }
    }
}
