/*
 * Abstract base for the training-parameter models: observable, with each subclass supplying its
 * own Clone.
 */
namespace DalmeDor.Model.Train
{
    using GalaSoft.MvvmLight;
    using System;

    public abstract class BaseTrainParamModel : ObservableObject, ICloneable
    {
        public abstract object Clone();
    }
}
