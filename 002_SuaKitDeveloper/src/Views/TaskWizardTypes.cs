/*
 * Lists the two task wizard kinds: Train and Evaluate.
 */
using MahApps.Metro.Controls;
using System.Windows;
using System.Windows.Media.Animation;
using System.Windows.Threading;

namespace CyteVel.Views
{
    public enum TaskWizardTypes { Train, Evaluate }
}
