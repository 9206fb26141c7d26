using GalaSoft.MvvmLight;
using TalmeVo.Localization.Localization.Language;

namespace CyteVel.DrawingTool
{
    public enum ActionType
    {
       Select,
       Panning,
       LookResult,
       Draw,
    }
}
