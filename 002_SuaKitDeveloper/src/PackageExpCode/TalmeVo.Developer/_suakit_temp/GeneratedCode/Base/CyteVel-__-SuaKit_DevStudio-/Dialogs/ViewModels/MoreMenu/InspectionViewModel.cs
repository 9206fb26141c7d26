using System.Windows;
using TalmeVo.Localization.Localization.Language;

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
