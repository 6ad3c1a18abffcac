// Stand-in for the Composite Application Library's MEF bootstrapper: only what MefBasic calls.
namespace Microsoft.Practices.Composite.MefExtensions
{
    using System.ComponentModel.Composition;
    using System.ComponentModel.Composition.Hosting;
    using System.Windows;
    using Microsoft.Practices.Composite.Events;
    using Microsoft.Practices.Composite.Modularity;
    using Microsoft.Practices.Composite.Presentation.Regions;
    using Microsoft.Practices.Composite.Regions;

    /// <summary>
    /// Builds a MEF container over the aggregate catalog, with one event aggregator and one region
    /// manager in it, then creates the shell and makes its declared regions the manager's regions.
    /// </summary>
    public abstract class MefBootstrapper : Bootstrapper
    {
        protected CompositionContainer Container { get; private set; }

        protected AggregateCatalog AggregateCatalog { get; private set; }

        public override void Run()
        {
            this.AggregateCatalog = new AggregateCatalog();
            this.ConfigureAggregateCatalog();
            this.Container = new CompositionContainer(this.AggregateCatalog);

            var regionManager = new RegionManager();
            this.Container.ComposeExportedValue<IEventAggregator>(new EventAggregator());
            this.Container.ComposeExportedValue<IRegionManager>(regionManager);

            regionManager.AddRegions(this.CreateShell());
        }

        protected virtual void ConfigureAggregateCatalog()
        {
        }

        protected abstract DependencyObject CreateShell();
    }
}
