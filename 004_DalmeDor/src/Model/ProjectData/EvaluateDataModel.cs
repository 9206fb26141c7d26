/*
 * Holds the evaluation result for one image: the evaluated set, the image key, score and
 * uncertainty maxima, a probability list, three map payloads, and labeled versus predicted classes
 * and label lists. Most properties go through the MVVM Light Set helper. It stores the value and
 * raises a change notice only when the new value differs from the old one, so assigning the same
 * reference or number leaves bound views untouched. Clone builds a full copy by writing the object
 * to JSON and reading it back.
 */
using GalaSoft.MvvmLight;
using DalmeDor.Extensions;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Windows;
using MetadataExtractor.Formats.Exif;
using OpenCvSharp;
using Newtonsoft.Json;
using OxyPlot;
using OxyPlot.Series;

namespace DalmeDor.Model.ProjectData
{
    public class EvaluateDataModel : ObservableObject, ICloneable
    {
        /// <summary>
        /// Plain field and property with no change notice, so replacing the list does not refresh
        /// any binding.
        /// </summary>
        private List<DataPoint> _ocl_distributions;
        public List<DataPoint> OCL_Distributions {  get { return _ocl_distributions; } set { _ocl_distributions = value; } }
        private EvaluateSetTypes _EvalFilterSet;
        public EvaluateSetTypes EvalFilterSet
        {
            get { return _EvalFilterSet; }
            set
            {
                Set(ref _EvalFilterSet, value);
            }
        }
        private Guid _ImageKey = Guid.Empty;
        private ImageSet _EvaluatedSet;
        public ImageSet EvaluatedSet
        {
            get { return _EvaluatedSet; }
            set
            {
                Set(ref _EvaluatedSet, value);
            }
        }
        public Guid ImageKey
        {
            get { return _ImageKey; }
            set
            {
                Set(ref _ImageKey, value);
            }
        }
        private double _MaxScore;
        public double MaxScore
        {
            get { return _MaxScore; }
            set
            {
                Set(ref _MaxScore, value);
            }
        }
        /// <summary>
        /// Starts as an empty list rather than null, so readers can enumerate it before any result
        /// arrives. A JSON copy gets its own list.
        /// </summary>
        private List<double> _ProbMap = new List<double>();
        public List<double> ProbMap
        {
            get { return _ProbMap; }
            set
            {
                Set(ref _ProbMap, value);
            }
        }
        private double _MaxUncertainty;
        public double MaxUncertainty
        {
            get { return _MaxUncertainty; }
            set
            {
                Set(ref _MaxUncertainty, value);
            }
        }

        private MapModel _VisualDebugData;
        public MapModel VisualDebugData
        {
            get { return _VisualDebugData; }
            set
            {
                Set(ref _VisualDebugData, value);
            }
        }
        private MapModel _UncertaintyMapData;
        public MapModel UncertaintyMapData
        {
            get { return _UncertaintyMapData; }
            set
            {
                Set(ref _UncertaintyMapData, value);
            }
        }
        private MapModel _ProbabilityMapData;
        public MapModel ProbabilityMapData
        {
            get { return _ProbabilityMapData; }
            set
            {
                Set(ref _ProbabilityMapData, value);
            }
        }
        private ClassModel _LabeledClass;
        public ClassModel LabeledClass
        {
            get { return _LabeledClass; }
            set
            {
                Set(ref _LabeledClass, value);
            }
        }
        private ObservableCollection<LabelModel> _LabeledList;
        public ObservableCollection<LabelModel> LabeledList
        {
            get { return _LabeledList; }
            set
            {
                Set(ref _LabeledList, value);
            }
        }
        private ClassModel _PredictedClass;
        public ClassModel PredictedClass
        {
            get { return _PredictedClass; }
            set
            {
                Set(ref _PredictedClass, value);
            }
        }
        private ObservableCollection<LabelModel> _PredictedLabelList;
        public ObservableCollection<LabelModel> PredictedLabelList
        {
            get { return _PredictedLabelList; }
            set
            {
                Set(ref _PredictedLabelList, value);
            }
        }

        /// <summary>
        /// The parameterless constructor lets the JSON reader create the instance that Clone
        /// returns.
        /// </summary>
        public EvaluateDataModel() { }

        /// <summary>
        /// Round-trips the object through Newtonsoft JSON, so the copy gets new list and collection
        /// instances and new nested objects rather than shared references, as far as the nested
        /// types serialize. If serializing or deserializing throws, the exception is swallowed and
        /// null is returned. Callers must check for null before casting and using the result.
        /// </summary>
        public object Clone()
        {
            try
            {
                return JsonConvert.DeserializeObject<EvaluateDataModel>(JsonConvert.SerializeObject(this));
            }
            catch (Exception ex)
            {
                return null;
            }
        }
    }
}
