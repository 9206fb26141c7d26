using CyteVel.ViewModels.Base;
using System.Collections.Generic;
using System.Threading;
using System.Windows;

namespace CyteVel.ViewModels
{
    /// <summary>
    /// One open project. Its handlers are the partials of the project area; the members that no partial declares are declared here.
    /// </summary>
    public partial class ProjectUnitViewModel : BaseViewModel
    {
        /// <summary>
        /// Cleared before and after each copy. If it holds entries once a copy finishes, the filter
        /// is refreshed.
        /// </summary>
        private List<string> _copyFileList = new List<string>();

        /// <summary>
        /// Directory of the project file (set when a project is loaded).
        /// </summary>
        public string projectDir;

        /// <summary>
        /// Shows the copy progress (_successCount) while an image copy runs (_successFlag).
        /// </summary>
        private void ImageCopyFunction()
        {
            // Blocks its thread until _successFlag is cleared, so it must not run on the UI
            // thread. Invoke waits for each update to be applied.
            while (_successFlag)
            {
                Application.Current.Dispatcher.Invoke(() => { RunStatus.CopiedCount = _successCount; });
                Thread.Sleep(100);
            }
        }
    }
}
