/*
 * Lists the two import kinds: Mask and Label.
 */
using TalmeVo;
using PelvoNia;
using CyteVel.ViewModels;
using System.Windows;

namespace CyteVel.Dialogs.ViewModels.MoreMenu
{
    public enum ImportType
    {
        Mask,
        Label
    }
}
