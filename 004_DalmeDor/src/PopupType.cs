/*
 * Popup kinds: Mask or Result.
 */
namespace DalmeDor
{
    public enum PopupType
    {
        Mask,
        Result
    }
}
