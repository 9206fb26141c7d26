/*
 * Maps each ImageInputType to the engine's InputDataType: Single to SINGLE, Comparison to
 * COMPARISON and Multi to MULTIMG.
 */
using DalmeDor.Model.ProjectData;
using TalmeVo;

namespace DalmeDor.Utility
{
    public static class EnumHelper
    {
        /// <summary>
        /// Engine input type of a project's image input type.
        /// </summary>
        public static InputDataType GetCoreTypeFromImageInputType(ImageInputType inputType)
        {
            switch (inputType)
            {
                case ImageInputType.Single: return InputDataType.SINGLE;
                case ImageInputType.Comparison: return InputDataType.COMPARISON;
                case ImageInputType.Multi: return InputDataType.MULTIMG;
                // Any other value, including undefined enum numbers, maps to NON.
                default: return InputDataType.NON;
            }
        }
    }
}
