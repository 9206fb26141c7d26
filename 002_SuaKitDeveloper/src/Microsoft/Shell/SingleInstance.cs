/*
 * The mutex and pipe names combine the given name with the current user name, so the
 * single-instance limit holds per user. Call InitializeAsFirstInstance once at start-up and
 * Cleanup at exit. In a later instance Cleanup does nothing, because that instance has already
 * dropped its mutex.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.IO.Pipes;
using System.Threading;
using System.Windows;

namespace Microsoft.Shell
{
    /// <summary>
    /// One running instance: the first start holds a named mutex and listens on a named pipe; a later start sends its
    /// command-line args through the pipe and ends. The first instance hands them to SignalExternalCommandLineArgs on its dispatcher.
    /// </summary>
    public static class SingleInstance<TApplication> where TApplication : Application, ISingleInstanceApp
    {
        private static Mutex _mutex;
        private static string _pipeName;

        public static bool InitializeAsFirstInstance(string uniqueName)
        {
            string id = uniqueName + "_" + Environment.UserName;
            _pipeName = id + "_args";
            // Requests initial ownership; first is true only when this call created the mutex.
            _mutex = new Mutex(true, id, out bool first);
            if (first)
            {
                // Runs on a background thread, so the endless listen loop does not keep the
                // process alive.
                new Thread(ListenForArgs) { IsBackground = true }.Start();
                return true;
            }

            _mutex.Dispose();
            _mutex = null;
            try
            {
                using (var pipe = new NamedPipeClientStream(".", _pipeName, PipeDirection.Out))
                {
                    // Waits up to 5 seconds for the first instance. Only a timeout is swallowed,
                    // and false is still returned; other pipe errors reach the caller.
                    pipe.Connect(5000);
                    using (var writer = new StreamWriter(pipe))
                        foreach (string arg in Environment.GetCommandLineArgs())
                            writer.WriteLine(arg);
                }
            }
            catch (TimeoutException)
            {
            }
            return false;
        }

        public static void Cleanup()
        {
            if (_mutex == null)
                return;
            // ReleaseMutex needs the thread that acquired the mutex, so call this from the thread
            // that ran InitializeAsFirstInstance.
            _mutex.ReleaseMutex();
            _mutex.Dispose();
            _mutex = null;
        }

        private static void ListenForArgs()
        {
            while (true)
            {
                var args = new List<string>();
                // Each connection gets a new server stream and carries one batch of arguments, one
                // per line, up to the end of the stream.
                using (var pipe = new NamedPipeServerStream(_pipeName, PipeDirection.In))
                {
                    pipe.WaitForConnection();
                    using (var reader = new StreamReader(pipe))
                        for (string line; (line = reader.ReadLine()) != null;)
                            args.Add(line);
                }
                var app = Application.Current as TApplication;
                // Hands the arguments to the UI thread. If the current application is not a
                // TApplication, they are dropped.
                app?.Dispatcher.BeginInvoke(new Action(() => app.SignalExternalCommandLineArgs(args)));
            }
        }
    }
}
