/*
 * Identifies which area field an input targets: X, Y, W or H.
 */
using System.Windows;
using TalmeVo.Localization;

namespace CyteVel.DrawingTool
{
    public enum AreaInputType
    {
        X,
        Y,
        W,
        H,
    }
}
