// The host example: starts the Word stand-in, opens the .docx files named on the command line and loads the add-in
// into it as the add-in runtime does, with the add-in's own .dll.config as its settings file. Runs until the window closes.
using System;
using System.IO;
using Microsoft.VisualStudio.Tools.Applications.Runtime;
using Word = Microsoft.Office.Interop.Word;

namespace WordHost
{
    internal static class Program
    {
        private const string AddinConfigFile = "ZALBEFEN.Addins.WindowsWordAddin.dll.config";

        [STAThread]
        private static void Main(string[] args)
        {
            // The add-in runtime gives each add-in an application domain whose configuration file is the add-in's own.
            var baseDirectory = AppDomain.CurrentDomain.BaseDirectory;
            var setup = new AppDomainSetup { ApplicationBase = baseDirectory, ConfigurationFile = Path.Combine(baseDirectory, AddinConfigFile) };
            var domain = AppDomain.CreateDomain("ZALBEFEN.Addins.WindowsWordAddin", null, setup);
            domain.SetData("args", args);
            domain.DoCallBack(Run);
        }

        private static void Run()
        {
            var args = (string[])AppDomain.CurrentDomain.GetData("args");
            System.Windows.Forms.Application.EnableVisualStyles();

            var application = new Word.Application();
            foreach (var file in args)
                application.Documents.Open(file);

            var addin = AddinLoader.Load(application);
            application.Window.Show();
            System.Windows.Forms.Application.Run(application.Window);
            ((IEntryPoint)addin).OnShutdown();
        }
    }
}
