using SuaKIT.API;
using PelvoNia;
using CyteVel.ViewModels;
using SuaKitUtility.Properties;
using System.Windows;

namespace CyteVel.Dialogs.ViewModels.MoreMenu
{
    public enum ImportType
    {
        Mask,
        Label
    }
}
