/*
 * Chooses the concrete training-parameter type when reading JSON, based on whether an integer
 * Stride field is present.
 */
using Newtonsoft.Json.Linq;
using DalmeDor.Model.Train;
using System;

namespace PelvoNia.JsonHelper
{
    public class TrainParamConverter : AbstractJsonConverter<BaseTrainParamModel>
    {
        protected override BaseTrainParamModel Create(Type objectType, JObject jObject)
        {
            // Without an integer Stride field the classification model is created; with one,
            // reading fails.
            if (!FieldExists(jObject, "Stride", JTokenType.Integer))
            {
                return new ClassficationParamModel();
            }
            throw new InvalidOperationException();
        }
    }
}
