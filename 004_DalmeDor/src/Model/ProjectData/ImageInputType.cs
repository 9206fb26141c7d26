/*
 * Image input kinds, whose names prefix MultiProjectTypeToStringConverter labels: Single,
 * Comparison, Multi.
 */
using System;

namespace DalmeDor.Model.ProjectData
{
    public enum ImageInputType
    {
        Single,
        Comparison,
        Multi
    }
}
