using GalaSoft.MvvmLight;

namespace DalmeDor.Model.Drawing
{
    // Which drawing tools are enabled (the drawing view models hold one as Enables).
    public class ToolEnableModel : ObservableObject
    {
    }
}
