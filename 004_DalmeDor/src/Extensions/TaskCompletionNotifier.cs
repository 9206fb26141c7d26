/*
 * Wraps a task for data binding. When the task ends in any state, a continuation raises
 * IsCompleted and then Result. It does so on the dispatcher if one was given, and otherwise on the
 * pool thread.
 */
using System.ComponentModel;
using System.Threading.Tasks;
using System.Windows.Threading;

namespace DalmeDor.Extensions
{
    /// <summary>
    /// Binds to the result of a task: Result and IsCompleted are raised when the task ends.
    /// </summary>
    public class TaskCompletionNotifier<TResult> : INotifyPropertyChanged
    {
        public event PropertyChangedEventHandler PropertyChanged;

        public Task<TResult> Task { get; }

        /// <summary>
        /// A faulted or cancelled task gives default(TResult) instead of throwing.
        /// </summary>
        public TResult Result => Task.Status == TaskStatus.RanToCompletion ? Task.Result : default(TResult);

        public bool IsCompleted => Task.IsCompleted;

        public TaskCompletionNotifier(Task<TResult> task, Dispatcher dispatcher = null)
        {
            Task = task;
            task.ContinueWith(t =>
            {
                // BeginInvoke queues the raise asynchronously on the dispatcher's thread.
                if (dispatcher != null)
                    dispatcher.BeginInvoke(new System.Action(Raise));
                else
                    Raise();
            }, TaskScheduler.Default);
        }

        private void Raise()
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(nameof(IsCompleted)));
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(nameof(Result)));
        }
    }
}
