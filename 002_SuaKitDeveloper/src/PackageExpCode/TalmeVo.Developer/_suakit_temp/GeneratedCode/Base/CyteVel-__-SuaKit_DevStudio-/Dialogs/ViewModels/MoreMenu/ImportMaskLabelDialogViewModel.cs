using SuaKIT.API;
using PelvoNia;
using SuaKitUtility.Properties;
using System.Windows;
using GalaSoft.MvvmLight;
using TalmeVo.Localization.Localization.Language;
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
