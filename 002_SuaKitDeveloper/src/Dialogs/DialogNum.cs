using GalaSoft.MvvmLight;
using GalaSoft.MvvmLight.Command;
using System.Runtime;
using System.Windows;
using System.Windows.Input;

namespace CyteVel.Dialogs
{
    /// <summary>
    /// Members take values 0 to 3 from their order, so inserting one shifts the values after it.
    /// </summary>
    public enum DialogNum
    {
        DeleteImage,
        ClearMask,
        ExistCheck,
        ExistCheckOverWrite,
    }

    /// <summary>
    /// IDialog 인터페이스에 확인, 취소 버튼 Command와 창 종료 bool 값을 정의한다.
    /// </summary>
    internal interface IDialog
    {
        ICommand OkCommand { get; set; }
        ICommand CancelCommand { get; set; }
        bool DialogResult { get; set; }
    }
}
