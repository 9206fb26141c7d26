/*
 * Empty view model for a save-as dialog with only a parameterless constructor.
 */
namespace CyteVel.Dialogs.ViewModels
{
    class SaveAsDialogViewModel
    {
        public SaveAsDialogViewModel() { }
    }
}
