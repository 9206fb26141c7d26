/*
 * Drawn shape contract: an int class, a shape string, stroke thickness and points.
 */
using System.Windows;

namespace DalmeDor.Model.ProjectData
{
    public interface IShape
    {       
        int Class { get; set; }
        string Shape { get; set; }
        double StrokeThickness { get; set; } 
        Point [] Points { get; set; }
    }
}
