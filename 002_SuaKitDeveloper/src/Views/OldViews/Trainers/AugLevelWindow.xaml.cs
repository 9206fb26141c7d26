using System.Collections.Generic;
using System.Windows;
using MahApps.Metro.Controls;
using CyteVel.ViewModels.Base;
using DalmeDor.Model.OldData.TrainModels;
using DalmeDor.Model.ProjectData;

namespace CyteVel.Views.OldViews.Trainers
{
    /// <summary>
    /// Edits the range (or the noise intensity) of one augmentation level for the train wizard; OK gives true.
    /// </summary>
    public partial class AugLevelWindow : MetroWindow
    {
        public AugLevelWindow()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Setting DialogResult closes a window opened with ShowDialog and makes that call return
        /// true; Cancel needs no handler.
        /// </summary>
        private void OnOk(object sender, RoutedEventArgs e) => DialogResult = true;
    }

    public class AugLevelWindowViewModel : BaseViewModel
    {
        /// <param name="augLevel">a copy of the wizard's level, handed back through AugLevel on OK</param>
        /// <param name="imageList">the project's images (the plain window shows no preview of them)</param>
        public AugLevelWindowViewModel(AugmentationLevelModel augLevel, IList<ImageModel> imageList)
        {
            AugLevel = augLevel;
            // Upper-casing first lets any casing of "noise" match, and a null Title yields false
            // instead of throwing.
            IsNoise = augLevel.Title?.ToUpper() == "NOISE";
        }

        public AugmentationLevelModel AugLevel { get; }

        public bool IsNoise { get; }
    }
}
