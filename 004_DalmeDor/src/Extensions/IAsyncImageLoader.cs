/*
 * Contract for loading bitmaps asynchronously by path, holding a cancellation token source per
 * string key so pending loads can be cancelled or cleared, plus a Dispatcher.
 */
using System.Collections.Generic;
using System.Threading;
using System.Windows.Media.Imaging;
using System.Windows.Threading;

namespace DalmeDor.Extensions
{
    public interface IAsyncImageLoader
    {
        Dictionary<string, CancellationTokenSource> TaskCancellationTokens { get; set; }

        Dispatcher Dispatcher { get; set; }

        TaskCompletionNotifier<BitmapSource> LoadImageAsync(string path);

        void TryCancelTasks();

        void ClearTasks();
    }
}
