/*
 * Starts each image load on the thread pool and files its CancellationTokenSource under the path
 * in a shared dictionary. It returns a TaskCompletionNotifier that reports the frozen bitmap on
 * Dispatcher. TryCancelTasks and ClearTasks act on the same dictionary under the same lock.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using System.Windows.Media.Imaging;
using System.Windows.Threading;

namespace DalmeDor.Extensions
{
    /// <summary>
    /// Loads images off the UI thread; each load can be cancelled until it has started.
    /// </summary>
    public class AsyncImageLoader : IAsyncImageLoader
    {
        /// <summary>
        /// Holds one source per path, so loading the same path again overwrites the entry.
        /// </summary>
        public Dictionary<string, CancellationTokenSource> TaskCancellationTokens { get; set; } = new Dictionary<string, CancellationTokenSource>();

        public Dispatcher Dispatcher { get; set; }

        public TaskCompletionNotifier<BitmapSource> LoadImageAsync(string path)
        {
            var cancellation = new CancellationTokenSource();
            lock (TaskCancellationTokens)
                TaskCancellationTokens[path] = cancellation;

            // The token only keeps a queued task from starting; the running decode does not check
            // it.
            var task = Task.Run(() =>
            {
                var image = new BitmapImage();
                image.BeginInit();
                // OnLoad reads the whole file during EndInit, so no file handle stays open
                // afterwards.
                image.CacheOption = BitmapCacheOption.OnLoad;
                image.UriSource = new Uri(path);
                image.EndInit();
                // Freezing lets the UI thread use a bitmap that was built on a pool thread.
                image.Freeze();
                return (BitmapSource)image;
            }, cancellation.Token);
            return new TaskCompletionNotifier<BitmapSource>(task, Dispatcher);
        }

        public void TryCancelTasks()
        {
            lock (TaskCancellationTokens)
                TaskCancellationTokens.Values.ToList().ForEach(token => token.Cancel());
        }

        public void ClearTasks()
        {
            // Drops the sources without cancelling them.
            lock (TaskCancellationTokens)
                TaskCancellationTokens.Clear();
        }
    }
}
