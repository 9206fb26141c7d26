/*
 * Segmentation model kinds: Sensitive or Contextual.
 */
using TalmeVo.Localization;

namespace DalmeDor
{
    public enum SegmentationModelTypes
    {
        Sensitive,
        Contextual,
    }
}
