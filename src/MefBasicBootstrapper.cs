/*
 * MEF bootstrapper that exposes its container publicly. It builds the shell from a ShellPresenter
 * registered into that container and adds this assembly's exports to the catalog.
 */
namespace MefBasic
{
    using Microsoft.Practices.Composite.MefExtensions;
    using System.ComponentModel.Composition;
    using System.ComponentModel.Composition.Hosting;
    using System.ComponentModel.Composition.Primitives;
    using System.Windows;

    public class MefBasicBootstrapper : MefBootstrapper
    {
        public CompositionContainer Container
        {
            get
            {
                return base.Container;
            }
        }

        protected override DependencyObject CreateShell()
        {
            // Registering the presenter as an exported value means later imports of ShellPresenter
            // receive this same instance.
            this.Container.ComposeExportedValue<ShellPresenter>(
                new ShellPresenter(new ShellView(), this.Container.GetExportedValue<Microsoft.Practices.Composite.Events.IEventAggregator>()));

            return (DependencyObject) this.Container.GetExportedValue<ShellPresenter>().View;
        }
        protected override void ConfigureAggregateCatalog()
        {
            base.ConfigureAggregateCatalog();
            // Without this catalog, Export-marked types in this assembly, such as
            // RegionManagerHelper, are not found.
            base.AggregateCatalog.Catalogs.Add(new AssemblyCatalog(typeof(MefBasicBootstrapper).Assembly));
        }
    }
}
