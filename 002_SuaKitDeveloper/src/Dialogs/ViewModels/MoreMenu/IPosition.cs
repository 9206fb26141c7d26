/*
 * Declares two small contracts with settable integer members: IPosition for PosX and PosY, and
 * ISize for Width and Height.
 */
using TalmeVo;
using PelvoNia;
using System.Windows;
using GalaSoft.MvvmLight;
using TalmeVo.Localization;
using CyteVel.Dialogs.ViewModels.MoreMenu;
using CyteVel.ViewModels;

namespace CyteVel.Dialogs.ViewModels.MoreMenu
{
    public interface IPosition
    {
        int PosX
        {
            get; set;
        }
        int PosY
        {
            get; set;
        }
    }
    public interface ISize
    {
        int Width
        {
            get; set;
        }
        int Height
        {
            get; set;
        }
    }
}
