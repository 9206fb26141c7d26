/*
 * Implements ITrainService for classification projects. GetTrainConfig returns null for any
 * project, and each of the other four members throws NotSupportedException whenever it is called.
 * A caller therefore gets no labels, data, trainer or image result from this class.
 */
using System;
using TalmeVo;
using CyteVel.ViewModels;

namespace CyteVel.CoreService.Base.Classification
{
    public class ClassificationTrainService : ITrainService
    {
        public string GetJsonStringFromLabels(ProjectUnitViewModel project)
        {
            throw new NotSupportedException();
        }

        public object GetTrainConfig(ProjectUnitViewModel project)
        {
            return null;
        }

        public object GetTrainData(ProjectUnitViewModel project)
        {
            throw new NotSupportedException();
        }

        public object GetTrainer()
        {
            throw new NotSupportedException();
        }

        public bool SetTrainImage(object trainData, ProjectUnitViewModel project)
        {
            throw new NotSupportedException();
        }
    }
}
