/*
 * Enumerates the drawing tool's action modes; Select is first, so it is the default.
 */
using GalaSoft.MvvmLight;
using TalmeVo.Localization;

namespace CyteVel.DrawingTool
{
    public enum ActionType
    {
       Select,
       Panning,
       LookResult,
       Draw,
       None,
    }
}
