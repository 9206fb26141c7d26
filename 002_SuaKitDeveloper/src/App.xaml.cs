/*
 * Starts the application as a single instance and logs startup and shutdown. Main counts running
 * processes by name and refuses to start when another one is running and no file argument was
 * given. Otherwise it claims the single-instance name, creates and runs App, then releases the
 * name. OnStartup creates the history database, logs the version and hooks dispatcher exceptions.
 * SignalExternalCommandLineArgs turns a .sua path passed to an already running instance into a
 * Load message for the views.
 */
using GalaSoft.MvvmLight.Messaging;
using Microsoft.Shell;
using TalmeVo;
using CyteVel.Properties;
using DalmeDor.Message;
using DalmeDor.Model.ProjectData;
using DalmeDor.Utility;
using TalmeVo.Localization;
using PelvoNia.DataBase;
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Security.Principal;
using System.Windows;
using System.Windows.Threading;

namespace CyteVel
{
    public partial class App : Application, ISingleInstanceApp
    {
        /// <summary>
        /// Key passed to SingleInstance to decide whether this process is the first instance.
        /// </summary>
        private const string Unique = "SuaKIT_Developer";
        private static bool AppInitialized = false;

        protected override void OnStartup(StartupEventArgs e)
        {
            base.OnStartup(e);

            // A database failure is only logged, so startup goes on without the database.
            try
            {                
                HistoryService.Instance.CreateDatabase();                
            }
            catch (Exception ex)
            {
                Logger.Error($"Failed to create database: message={ex.Message}");
            }

            Logger.Info($"============================== SuaKIT Start ==============================");
            TalmeVo.TalmeVo_Version version = UnitFunction.TalmeVo_GetVersion();
            Logger.Info($"SuaKIT Version: {version.majorVersion}.{version.minorVersion}.{version.patchVersion}.{version.buildNumber}");

            // Set up exception handling
            Dispatcher.UnhandledException += Dispatcher_UnhandledException;
        }

        /// <summary>
        /// Logs, then ends the process with exit code 0 through Environment.Exit; base.OnExit is
        /// not called.
        /// </summary>
        protected override void OnExit(ExitEventArgs e)
        {
            Logger.Info($"============================== Shutting down SuaKIT ==============================");
            System.Environment.Exit(0);
        }

        /// <summary>
        /// Only logs; e.Handled is left as it is, so the exception is not marked handled here.
        /// </summary>
        private void Dispatcher_UnhandledException(object sender, DispatcherUnhandledExceptionEventArgs e)
        {
            Logger.Error($"An unexpected error occurred in application: exception={e.Exception?.ToString()}");
        }

        /// <summary>
        /// Entry 0 is skipped and entry 1 is taken as the path, the same layout Main checks with
        /// GetCommandLineArgs. For example, ["app.exe", "D:\p\a.sua"] sends a Load message carrying
        /// "D:\p\a.sua", while a single entry or a path ending in .txt sends nothing. The extension
        /// match is case-sensitive. Always returns true.
        /// </summary>
        public bool SignalExternalCommandLineArgs(IList<string> args)
        {
            List<string> list = args.ToList();
            if (list.Count >= 2)
            {
                string path = list[1];

                if (Path.GetExtension(path) == ".sua")
                {
                    Messenger.Default.Send(new DalmeDor.Message.ViewChangeMessage { Message = path, Order = MsgType.Load });
                }
            }

            return true;
        }

        [STAThread]
        public static void Main()
        {

            // The count can include this process when its name matches.
            Process[] processes = Process.GetProcessesByName("SuaKit_Developer");
            Logger.Info("Process.GetProcessByName successed.");
            int processCount = 0;
            if (processes != null)
            {
                processCount = processes.Count();

                Logger.Info("CloseSharedResources start.");
                // close performance counters to free up memory exceptions
                PerformanceCounter.CloseSharedResources();
                Logger.Info("CloseSharedResources successed.");
            }

            Logger.Info($"processCount: {processCount}");
            int commandLineArgCount = Environment.GetCommandLineArgs().Count();
            // Fewer than two command-line entries means no file was passed, so a second copy
            // started without a file is stopped with a message. A copy started with a file goes on
            // to the single-instance check.
            if (processCount > 1 && commandLineArgCount < 2)
            {
                Logger.Error("SuaKIT process is running now. To open SuaKIT GUI again, please shut down the SuaKIT process completely in Windows task manager.");
                MessageBox.Show("SuaKIT process is running now. To open SuaKIT GUI again, please shut down the SuaKIT process completely in Windows task manager.", "Error", MessageBoxButton.OK, MessageBoxImage.Hand);
            }
            else
            {
                // When this returns false, no App is created and Main returns.
                AppInitialized = SingleInstance<App>.InitializeAsFirstInstance(Unique);
                if (AppInitialized)
                {
                    App app = new App();
                    app.InitializeComponent();
                    app.Run();
                    // Runs after app.Run returns and releases the single-instance name.
                    SingleInstance<App>.Cleanup();
                }
            }
        }
    }
}
