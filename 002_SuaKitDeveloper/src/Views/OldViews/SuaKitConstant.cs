/*
 * Holds the shared constants: class names, colours and count limits, image and model file filters,
 * default folders, log and train-data paths, and the CM_ column header texts.
 */
namespace CyteVel.Views.OldViews
{
    public static class SuaKitConstant
    {
        public const string UNKNOWN_CLASS_NAME = "Unknown";
        public const string UNKNOWN_CLASS_COLOR = "#FFFFFF";

        public const string UNLABELED_CLASS_NAME = "unlabeled";


        /// <summary>
        /// A multi-image input takes between 2 and 12 images.
        /// </summary>
        public const int MULTIIMAGE_MIN_IMAGE_COUNT = 2;
        public const int MULTIIMAGE_MAX_IMAGE_COUNT = 12;

        // 파일 다이얼로그 저장 폴더
        public const string DIALOG_DEFAULT_FOLDER = @"%USERPROFILE%\Documents\SuaKIT\Projects";
        /// <summary>
        /// A comma-separated wildcard list, a different format from IMAGE_DIALOG_FILTER's
        /// pipe-separated description|pattern pairs; only this list includes *.jpe.
        /// </summary>
        public const string IMAGE_SUPPORT_EXTENSION = "*.jpg,*.png,*.bmp,*.jpe,*.jpeg";
        /// <summary>
        /// It is joined only from literals, so the whole filter is still a compile-time constant.
        /// </summary>
        public const string IMAGE_DIALOG_FILTER = "All Graphics Types|*.bmp;*.jpg;*.jpeg;*.png;" +
                                                    "|BMP Files (*.bmp)|*.bmp" +
                                                    "|JPG Files (*.jpg)|*.jpg" +
                                                    "|JPEG Files (*.jpeg)|*.jpeg" +
                                                    "|PNG Files (*.png)|*.png";
        public const string PROJECT_EXTENSION = ".sua";

        public const int REPORT_IMAGE_WIDTH_SIZE = 500;

        // 변환 temp dir
        public const string TEMP_DIRECTORY = "suakit_temp";

        /// <summary>
        /// Holds a whole dialog filter in description|pattern form, not a bare extension.
        /// </summary>
        public const string MODEL_SUPPORT_EXTENSION = "Model File(.net)|*.net";

        /// <summary>
        /// Caps the class count per inspection type: segmentation allows 10, and classification and
        /// detection 200 each.
        /// </summary>
        public const int MAX_CLASSIFICATION_CLASSCOUNT = 200;
        public const int MAX_SEGMENTATION_CLASSCOUNT = 10;
        public const int MAX_DECTECTION_CLASSCOUNT = 200;

        public const int MIN_TRAIN_IMAGE_COUNT_PER_CLASS = 4;
        public const int MIN_TRAIN_IMAGE_COUNT_PER_CLASS_WITH_VAL = 2;

        public const int MAX_ULTRA_IMAGE_SIZE = 20000;
        /// <summary>
        /// Both log paths are relative and end in a file name, not a directory.
        /// </summary>
        public const string LOG_DIRECTORY = @"SuaKIT\GUI_Log\suakit.log";
        public const string TRACKING_LOG_DIRECTORY = @"SuaKIT\GUI_tracking_Log\suakit_tracking.log";
        public const string TRAIN_DATA_DIRECTORY = "data";
        public const string TRAIN_DATA_EXTENSION = ".dat";

        public const int LIMIT_FOLDER_SIZE = 100;

        public const string CM_COLUMN_SUM = "Sum";
        public const string CM_COLUMN_SUM_AVG = "Sum&Average";
        public const string CM_COLUMN_ACTUAL = "Actual";
        public const string CM_COLUMN_CORRECT = "Correct";
        public const string CM_COLUMN_MISSED_DETECTION = "Missed detection";
        public const string CM_COLUMN_FALSE_DETECTION = "False detection";
        /// <summary>
        /// The dot here is a fullwidth full stop (U+FF0E), so an ASCII "Avg.IOU" will not compare
        /// equal.
        /// </summary>
        public const string CM_COLUMN_AVG_IOU = "Avg．IOU";
        public const string CM_COLUMN_PRECISION = "Precision";
        public const string CM_COLUMN_RECALL = "Recall";
        public const string CM_COLUMN_MISSED_DETECTION_RATIO = "Missed detection ratio";
        public const string CM_COLUMN_FALSE_DETECTION_RATIO = "False detection ratio";
        public const string CM_COLUMN_LABELED = "Labeled";
        public const string CM_COLUMN_UNLABELED = "Unlabeled";
    }
}
