/*
 * Cloneable class entry in project data, keyed by a Guid, with number, name and color.
 */
using System;
using System.Windows;

namespace DalmeDor.Model.ProjectData
{
    public interface IClass : ICloneable
    {
        Guid PrimaryKey { get; set; }
        int Num { get; set; }

        string Name { get; set; }

        string Color { get; set; }

    }
}
