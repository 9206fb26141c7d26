/*
 * Declares an evaluator that takes a TestDataModel as Parameter, evaluates one image per Evaluate
 * call, and keeps image and evaluation result lists; it exposes an EvaluateCompleted event and
 * creation and long-path flags, and TestStateType lists the test states.
 */
using System;
using DalmeDor.Model.ProjectData;
using DalmeDor.Model.OldData.TrainModels;
using System.Collections.Generic;

namespace CyteVel.Views.OldViews.Evaluators
{
    public enum TestStateType { START, RUN, CHECKPOINT, MODELSAVE, END, ERROR, COMPLETED }

    public interface IEvaluator
    {
        TestDataModel Parameter { get; set; }

        List<ImageModel> ImageResults { get; set; }

        IList<EvalResultModel> EvalResults { get; set; }

        event EventHandler EvaluateCompleted;

        bool IsCreated { get; set; }

        bool IsPathToLongExcepted { get; set; }

        /// <summary>
        /// 파일 1개 평가. 
        /// </summary>
        void Evaluate(ImageModel image, int count, int evaluatorIndex);

        void Dispose();
    }
}
