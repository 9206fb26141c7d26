// Stand-in for Microsoft.WindowsAPICodePack.Dialogs.CommonOpenFileDialog: picks files with the WPF OpenFileDialog,
// or a folder with the WinForms FolderBrowserDialog when IsFolderPicker is set (one folder even with Multiselect).
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Windows;
using System.Windows.Interop;

namespace Microsoft.WindowsAPICodePack.Dialogs
{
    public enum CommonFileDialogResult
    {
        None,
        Ok,
        Cancel,
    }

    public class CommonFileDialogFilter
    {
        public CommonFileDialogFilter(string displayName, string extensionList)
        {
            DisplayName = displayName;
            ExtensionList = extensionList;
        }

        public string DisplayName { get; }
        public string ExtensionList { get; }
    }

    public class CommonOpenFileDialog : IDisposable
    {
        private string[] _fileNames = new string[0];

        public CommonOpenFileDialog()
        {
        }

        public CommonOpenFileDialog(string title)
        {
            Title = title;
        }

        public string Title { get; set; }
        public string InitialDirectory { get; set; }
        public bool IsFolderPicker { get; set; }
        public bool Multiselect { get; set; }
        public bool EnsureFileExists { get; set; }
        /// <summary>
        /// The stub stores EnsureReadOnly and AllowNonFileSystemItems but never reads them, unlike
        /// the real dialog, which passes them to the shell dialog as options.
        /// </summary>
        public bool EnsureReadOnly { get; set; }
        public bool AllowNonFileSystemItems { get; set; }
        public Collection<CommonFileDialogFilter> Filters { get; } = new Collection<CommonFileDialogFilter>();
        public string FileName => _fileNames.FirstOrDefault();
        public IEnumerable<string> FileNames => _fileNames;

        public CommonFileDialogResult ShowDialog() => ShowDialog(null);

        public CommonFileDialogResult ShowDialog(Window owner)
        {
            if (IsFolderPicker)
            {
                // Folder picking uses the WinForms FolderBrowserDialog, which ignores Multiselect
                // and yields exactly one path.
                using (var dialog = new System.Windows.Forms.FolderBrowserDialog { Description = Title, SelectedPath = InitialDirectory ?? string.Empty })
                {
                    var handle = owner == null ? null : new System.Windows.Forms.NativeWindow();
                    handle?.AssignHandle(new WindowInteropHelper(owner).Handle);
                    var result = dialog.ShowDialog(handle);
                    handle?.ReleaseHandle();
                    if (result != System.Windows.Forms.DialogResult.OK)
                        return CommonFileDialogResult.Cancel;
                    _fileNames = new[] { dialog.SelectedPath };
                    return CommonFileDialogResult.Ok;
                }
            }
            var fileDialog = new Microsoft.Win32.OpenFileDialog
            {
                Title = Title,
                InitialDirectory = InitialDirectory,
                Multiselect = Multiselect,
                CheckFileExists = EnsureFileExists,
                Filter = string.Join("|", Filters.Select(f => f.DisplayName + "|" + f.ExtensionList.Replace(',', ';'))),
            };
            if ((owner == null ? fileDialog.ShowDialog() : fileDialog.ShowDialog(owner)) != true)
                return CommonFileDialogResult.Cancel;
            _fileNames = fileDialog.FileNames;
            return CommonFileDialogResult.Ok;
        }

        /// <summary>
        /// Dispose does nothing here, whereas the real dialog releases its native dialog object.
        /// </summary>
        public void Dispose()
        {
        }
    }
}
