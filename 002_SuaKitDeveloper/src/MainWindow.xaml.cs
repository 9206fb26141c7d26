/*
 * Builds the main window. Before loading its XAML it may extend the native DLL search path, then
 * it sets a MainWindowViewModel as data context, and on load it hides the tab headers.
 */
using TalmeVo;
using CyteVel.Properties;
using TalmeVo.Localization;
using System;
using System.Runtime.InteropServices;
using System.Windows;
using System.Windows.Controls;
using Microsoft.Win32;
using DalmeDor.Utility;

namespace CyteVel
{
    public partial class MainWindow
    {
        /// <summary>Main view tabs, in the order of <see cref="ViewMode"/> (ViewChangeMessage.Index).</summary>
        public new enum TabIndex { Project, Resize, Report, VisualLabeler, FeatureVisualizer, ModelCenter }

        [DllImport("kernel32.dll", SetLastError = true, CharSet = CharSet.Auto)]
        private static extern bool SetDllDirectory(string pathName);

        public MainWindow()
        {
            // When the DCHUVen value under the nvlddmkm service key is absent, the NVSMI folder is
            // added to the DLL search path with SetDllDirectory. For ProgramFiles = C:\Program
            // Files, that folder is C:\Program Files\NVIDIA Corporation\NVSMI.
            var value = Registry.GetValue(
                        @"HKEY_LOCAL_MACHINE\SYSTEM\CurrentControlSet\Services\nvlddmkm", "DCHUVen", null);

            if (value == null)
            {
                const string cudaDirectoryName = "NVSMI";
                var programFilesDirectoryName = Environment.GetEnvironmentVariable("ProgramFiles");
                var dllFilePath = programFilesDirectoryName + @"\NVIDIA Corporation\" + cudaDirectoryName;
                if (!SetDllDirectory(dllFilePath))
                {
                    var errorCode = Marshal.GetLastWin32Error();

                    // A failed SetDllDirectory stops construction of the window.
                    throw new Exception("failed to set dll directory");
                }
            }

            InitializeComponent();

            DataContext = new MainWindowViewModel();
        }

        private void OverView_Loaded(object sender, RoutedEventArgs e)
        {
        }

        /// <summary>
        /// Collapsing every tab item container hides the headers, so the user cannot pick tabs; the
        /// shown tab changes only through the selection set in code or bindings.
        /// </summary>
        private void TabView_Loaded(object sender, RoutedEventArgs e)
        {
            var style = new Style();
            style.Setters.Add(new Setter(VisibilityProperty, Visibility.Collapsed));
            TabView.ItemContainerStyle = style;
        }
    }
}
