/*
 * Each of the three commands stores its value in Result and raises RequestClose. ShowDialog
 * connects RequestClose to the open window's Close only for the length of the modal call.
 */
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Input;
using GalaSoft.MvvmLight.CommandWpf;
using CyteVel.Dialogs.Views.Image;
using CyteVel.ViewModels.Base;
using DalmeDor.Model.ProjectData;
using PelvoNia.ProjectService;

namespace CyteVel.Dialogs.ViewModels.Image
{
    /// <summary>
    /// 이미 프로젝트에 있는 이미지 목록을 보여주고 덮어쓰기(true) / 건너뛰기(null) / 취소(false)를 묻는다.
    /// </summary>
    public class OverWriteDataViewModel : BaseViewModel
    {
        public string Title { get; }
        public List<ImageModel> Images { get; }
        public bool? Result { get; private set; }

        public ICommand OverWriteCommand { get; }
        public ICommand SkipCommand { get; }
        public ICommand CancelCommand { get; }

        public event Action RequestClose;

        public OverWriteDataViewModel(string title, IEnumerable<ImageModel> images, ProjectManager projectManager)
        {
            Title = title;
            // The images are copied into a new list, so later changes to the passed sequence do
            // not show in the dialog.
            Images = new List<ImageModel>(images);
            // Starts as false, so closing the window any other way reads as cancel.
            Result = false;

            OverWriteCommand = new RelayCommand(() => Close(true));
            SkipCommand = new RelayCommand(() => Close(null));
            CancelCommand = new RelayCommand(() => Close(false));
        }

        public void ShowDialog()
        {
            OverWriteDataView view = new OverWriteDataView { Owner = Application.Current.MainWindow, DataContext = this };
            RequestClose += view.Close;
            view.ShowDialog();
            // Unsubscribes once the modal call returns, so the event does not keep the closed
            // window alive.
            RequestClose -= view.Close;
        }

        private void Close(bool? result)
        {
            Result = result;
            RequestClose?.Invoke();
        }
    }
}
