/*
 * Checks whether the files a project refers to are still on disk. It looks at every file of every
 * image, and at every trained model file in the project's Model folder. The constructor builds
 * that folder path from ProjectPath and ProjectName. CheckUp runs the scan and returns an
 * InvalidIntegrityModel that lists what is missing, or null if the scan throws.
 */
using System.Collections.Generic;
using DalmeDor.Model.ProjectData;
using System.Windows;
using System.IO;
using DalmeDor.Utility;
using DalmeDor.Platform.FileSystem;

namespace PelvoNia.ProjectService
{
    public class ProjectIntegrityService : IProjectIntegrityService
    {
        public string ModelFolder { get; set; }
        public IList<ImageModel> Images { get; set; }
        public IList<TrainDataModel> TrainDataModels { get; set; }
        public ProjectInfoModel ProjectInfo { get; set; }


        #region Con/Destructor

        public ProjectIntegrityService(ProjectInfoModel projectInfo, IList<ImageModel> images, IList<TrainDataModel> trainDataModels)
        {
            this.ProjectInfo = projectInfo;
            this.Images = images;
            this.TrainDataModels = trainDataModels;

            // The path passed in is ProjectPath, ProjectName and Model joined with backslashes;
            // for example, ProjectPath C:\p and name A give C:\p\A\Model.
            LongPathUri modeldir = new LongPathUri(this.ProjectInfo.ProjectPath+"\\"+this.ProjectInfo.ProjectName+"\\Model", LongPathUri.Type.Directory);
            ModelFolder = modeldir.FullDirectory;
        }
        
        #endregion

        /// <summary>
        /// Any exception is written to the console and null is returned, so callers must treat null
        /// as a failed check rather than as a valid project.
        /// </summary>
        public InvalidIntegrityModel CheckUp()
        {
            try
            {
                return CheckUpProject();
            }
            catch (System.Exception ex)
            {
                System.Console.WriteLine(ex.Message);
            }
            return null;
        }

        private InvalidIntegrityModel CheckUpProject()
        {
            Logger.Debug("Checking integrity of project model: modelPath="+ModelFolder);

            InvalidIntegrityModel imodel = new InvalidIntegrityModel();

            List<ImageModel> invalidImages = new List<ImageModel>();
            List<TrainDataModel> invalidModels = new List<TrainDataModel>();

            bool valid = true;

            // An image is added once for each missing file, so an image with two missing files
            // appears twice in InvalidImages.
            foreach (var image in Images)
            {
                foreach (var file in image.ImageFiles)
                {
                    if (!File.Exists(file.FilePath))
                    {
                        invalidImages.Add(image);
                        valid = false;
                    }
                }
            }

            foreach (var trainInfo in TrainDataModels)
            {
                // Each model file is expected directly inside ModelFolder, under its ModelName.
                if (!File.Exists(Path.Combine(ModelFolder, trainInfo.ModelName)))
                {
                    invalidModels.Add(trainInfo);
                    valid = false;
                }
            }

            imodel.InvalidImages = invalidImages;
            imodel.InvalidModels = invalidModels;
            imodel.IsValid = valid;


            return imodel;
        }
        

    }

    /// <summary>
    /// Result of a scan: IsValid is false exactly when either list has an entry.
    /// </summary>
    public class InvalidIntegrityModel
    {
        #region Properties

        public bool IsValid { get; set; }
        public IList<ImageModel> InvalidImages { get; set; }
        public IList<TrainDataModel> InvalidModels { get; set; }

        #endregion
    }
}
