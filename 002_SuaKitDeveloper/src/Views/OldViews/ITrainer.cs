/*
 * Declares a trainer that holds a TrainerDataModel, is driven by StartTrain and StopTrain, and
 * reports through a TrainMessagePushing event; ErrorType separates no error from a GPU failure.
 */
using DalmeDor.Model.OldData.TrainModels;
using System;
using System.Windows.Threading;

namespace CyteVel.Views.OldViews
{
    public enum ErrorType
    {
        NONE,
        GPU_FAIL
    }
    public interface ITrainer
    {
        /// <summary>
        /// 정보를 저장하는 모덱스트
        /// </summary>
        TrainerDataModel Parameter { get; set; }

        event EventHandler TrainMessagePushing;

        bool IsStopped { get; set; }
        bool IsCreated { get; set; }

        void StartTrain();
        void StopTrain();
        bool IsDestroyed();
    }
}
