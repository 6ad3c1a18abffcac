/*
 * WPF entry point. Main runs an instance whose constructor creates the bootstrapper and publishes
 * it through a static property that presenters read. The constructor also points startup at the
 * main window XAML.
 */
namespace MefBasic
{
    using System;
    using System.ComponentModel.Composition;
    using System.ComponentModel.Composition.Hosting;
    using System.Windows;

    public class MefApplication : Application
    {
        public static MefBasicBootstrapper Bootstrapper { get; private set; }

       
        public MefApplication() 
        {
            MefApplication.Bootstrapper = this.CreateBootstrapper();

            StartupUri = new Uri("/MefBasic;component/MainWindow.xaml", UriKind.Relative);
        }

        [STAThread]
        public static void Main()
        {
            new MefApplication().Run();
        }

        /// <summary>
        /// This is called from the constructor, so an override runs before a subclass constructor's
        /// own body.
        /// </summary>
        protected virtual MefBasicBootstrapper CreateBootstrapper() 
        {
            return new MefBasicBootstrapper();
        }
    }
}
