/*
 * Maps the image input and project type enums to fixed strings through extension methods, each one
 * a switch with a fallback case.
 */
using GalaSoft.MvvmLight;
using System;

namespace DalmeDor.Model.ProjectData
{
    public static class EnumExtension
    {
        /// <summary>
        /// Gives the display wording, so Comparison becomes "Image Comparison" while ToMode yields
        /// just "Comparison". Any value not listed returns an empty string, so a caller cannot tell
        /// an unknown value from a blank title.
        /// </summary>
        public static string ToTitle(this ImageInputType value)
        {
            switch(value)
            {
                case ImageInputType.Single: return "Single";
                case ImageInputType.Comparison: return "Image Comparison";
                case ImageInputType.Multi: return "Multi Images";
                default: return "";
            }
        }
        public static string ToMode(this ImageInputType value)
        {
            switch (value)
            {
                case ImageInputType.Single: return "Single";
                case ImageInputType.Comparison: return "Comparison";
                case ImageInputType.Multi: return "Multi";
                default: return "";
            }
        }
        /// <summary>
        /// Returns the member name spelled exactly, so OneClassLearning stays one word. Unlisted
        /// values give an empty string.
        /// </summary>
        public static string ToType(this ProjectType value)
        {
            switch (value)
            {
                case ProjectType.Segmentation: return "Segmentation";
                case ProjectType.Classification: return "Classification";
                case ProjectType.Detection: return "Detection";
                case ProjectType.OneClassLearning: return "OneClassLearning";
                default: return "";
            }
        }
    }
}
