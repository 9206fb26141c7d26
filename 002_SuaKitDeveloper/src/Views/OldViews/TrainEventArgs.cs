/*
 * Carries training status in an event: the constructor sets the message and state, and the code
 * raising the event fills the remaining progress, loss, epoch, timing and error fields.
 */
using System;


namespace CyteVel.Views.OldViews
{
    public class TrainEventArgs : EventArgs 
    {
        public string Message { get; set; }
        public TrainStateType Stat { get; set; }
        public long MinTrainIteration { get; set; }
        public double MinValiLoss { get; set; }
        public long CurrentIteration { get; set; }
        public double CurrentValiLoss { get; set; }
        public long Iteration { get; set; }
        public long TotalIteration { get; set; }
        public double Validationloss { get; set; }
        public string ModelPath { get; set; }
        public string ErrorMsg { get; set; }
        public ErrorType ErrorType { get; set; }
        public string InfoMsg { get; set; }

        public double CurrentEpoch { get; set; }
        public double MinEpoch { get; set; }
        public bool IsLrDecay { get; set; }

        public string TsneInfoType { get; set; }

        public string ModelSavedTime { get; set; }

        public string TrainElapsedTime { get; set; }

        /// <summary>
        /// Only Message and Stat are set here. Numeric properties start at zero, strings at null
        /// and IsLrDecay at false until assigned.
        /// </summary>
        public TrainEventArgs(string msg, TrainStateType stat)
        {
            Message = msg;
            Stat = stat;
        }
    }
}
