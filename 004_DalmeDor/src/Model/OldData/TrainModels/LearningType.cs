/*
 * Older-model learning modes: Beginning or Continuous.
 */
using System.Windows;

namespace DalmeDor.Model.OldData.TrainModels
{
    public enum LearningType
    {
        Beginning,

        Continuous
    }
}
