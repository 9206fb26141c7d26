// Stands in for GalaSoft MvvmLight's ViewModelBase (written from the callers).
namespace GalaSoft.MvvmLight
{
    public abstract class ViewModelBase : ObservableObject
    {
    }
}
