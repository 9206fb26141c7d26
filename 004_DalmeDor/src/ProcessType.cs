/*
 * Process kinds: crop run, file check, model import, CSV export, one-class model, image removal.
 */
using TalmeVo.Localization;

namespace DalmeDor
{
    public enum ProcessType
    {
        CROP_RUN,
        CHECK_FILE,
        IMPORT_MODEL,
        EXPORT_CSV,
        ONE_CLASS_MODEL,
        REMOVE_IMAGES
    }
}
