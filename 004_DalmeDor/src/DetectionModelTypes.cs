/*
 * Lists the two detection model kinds: Dolphin and Dragon.
 */
using TalmeVo.Localization;

namespace DalmeDor
{
    public enum DetectionModelTypes
    {
        Dolphin,
        Dragon
    }
}
