/*
 * Shows a modal message dialog whose title, text, button captions and size are bindable properties
 * that the caller sets before showing it. On load the window becomes its own data context, picks
 * one of two button layouts depending on whether the cancel caption is empty, and beeps. OK, Enter
 * and Space set DialogResult to true and close the window; Cancel and Escape just close it.
 */
using System;




using System.Windows;

using System.Windows.Controls;



using System.Windows.Input;




using System.ComponentModel;
using MahApps.Metro.Controls;
using DalmeDor.Utility;
using System.Media;

namespace CyteVel.View
{
    public partial class LicenseWIndow : MetroWindow, INotifyPropertyChanged
    {
        private string _title;
        private string _content;
        /// <summary>
        /// _string1 backs OkString and _string2 backs CancelString.
        /// </summary>
        private string _string1;
        private string _string2;
        private int _windowWidth;
        private int _windowHeight;
        private bool _isCenter = false;

        public LicenseWIndow()
        {
            InitializeComponent();
        }

        public string CustomTitle
        {
            get { return _title; }
            set
            {
                _title = value;
                OnPropertyChanged("CustomTitle");
            }
        }

        public string ContentString
        {
            get { return _content; }
            set
            {
                _content = value;
                OnPropertyChanged("ContentString");
            }
        }

        public string OkString
        {
            get { return _string1; }
            set
            {
                _string1 = value;
                OnPropertyChanged("OkString");
            }
        }

        public bool IsCenter
        {
            get { return _isCenter; }
            set
            {
                _isCenter = value;
                OnPropertyChanged("IsCenter");
            }
        }

        public int WindowWidth
        {
            get { return _windowWidth; }
            set
            {
                _windowWidth = value;
                OnPropertyChanged("WindowWidth");
            }
        }
        
        public int WindowHeight
        {
            get { return _windowHeight; }
            set
            {
                _windowHeight = value;
                OnPropertyChanged("WindowHeight");
            }
        }

        public string CancelString
        {
            get { return _string2; }
            set
            {
                _string2 = value;
                OnPropertyChanged("CancelString");
            }
        }

        public event PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// Raises PropertyChanged for the named property; a null or empty name throws, so every
        /// caller must pass a name.
        /// </summary>
        private void OnPropertyChanged(string propertyName)
        {
            if (string.IsNullOrEmpty(propertyName)) throw new ArgumentNullException("propertyName");

            var handler = PropertyChanged;
            if (handler != null) handler(this, new PropertyChangedEventArgs(propertyName));
        }
        
        /// <summary>
        /// DataContext is set here, so values assigned to the properties before the window loads
        /// reach the bindings at this point.
        /// </summary>
        private void Window_Loaded(object sender, RoutedEventArgs e)
        {
            DataContext = this;

            // Only an empty string selects the type2 layout with centered text; a CancelString
            // that was never set stays null and selects type1. For example, CancelString = ""
            // hides type1 and shows type2.
            if (_string2 == "")
            {
                mainText.VerticalAlignment = VerticalAlignment.Center;
                mainText.HorizontalAlignment = HorizontalAlignment.Center;
                mainText.TextAlignment = TextAlignment.Center;
                type1.Visibility = Visibility.Hidden;
                type2.Visibility = Visibility.Visible;
            }
            else
            {
                type1.Visibility = Visibility.Visible;
                type2.Visibility = Visibility.Hidden;
            }

            // IsCenter centers the text in either layout.
            if (IsCenter)
            {
                mainText.VerticalAlignment = VerticalAlignment.Center;
                mainText.HorizontalAlignment = HorizontalAlignment.Center;
                mainText.TextAlignment = TextAlignment.Center;
            }
            SystemSounds.Beep.Play();
        }

        /// <summary>
        /// Setting DialogResult to true makes ShowDialog return true to the caller.
        /// </summary>
        private void OnOk()
        {
            DialogResult = true;
            Close();
        }
        
        private void btOk_Click(object sender, RoutedEventArgs e)
        {
            DialogResult = true;
            Close();            
        }

        /// <summary>
        /// DialogResult stays unset, so ShowDialog returns false once the window closes.
        /// </summary>
        private void OnCancel()
        {
            Close();
        }

        private void btCancel_Click(object sender, RoutedEventArgs e)
        {
            OnCancel();
        }

        /// <summary>
        /// Escape maps to cancel, and Enter or Space to OK; other keys are ignored.
        /// </summary>
        private void Window_KeyDown(object sender, KeyEventArgs e)
        {
            switch (e.Key)
            {
                case Key.Escape:
                    OnCancel();
                    break;
                case Key.Enter:
                case Key.Space:
                    OnOk();
                    break;
            }
        }
    }
}
