/*
 * MEF-exported helper that finds a named region through a lazily imported region manager. It can
 * activate a view of a given type there, or sum the rendered sizes of the region's active views.
 */
namespace MefBasic.Helper
{
    using Microsoft.Practices.Composite.Regions;
    using System;
    using System.ComponentModel.Composition;
    using System.Linq;
    using System.Runtime.CompilerServices;

    [Export]
    public class RegionManagerHelper
    {
        /// <summary>
        /// Lazy defers resolving the region manager until the first method call.
        /// </summary>
        [Import]
        private Lazy<IRegionManager> RegionManager { get; set; }

        public void ActivateView<T>(string regionName)
        {
            IRegion region = this.RegionManager.Value.Regions[regionName];
            // Cast throws if any view in the region is not an IView, and SingleOrDefault throws if
            // more than one view is a T. If none matches, nothing is activated.
            IView oView = region.Views.Cast<IView>().SingleOrDefault<IView>( v => v is T ); //Find desired type view by type than trying to search by string since there is no difference and it is three level comparison
            if (oView != null)
            {
                region.Activate(oView);
            }
        }
        public double ViewWidth(string regionName)
        {
            IRegion region = this.RegionManager.Value.Regions[regionName];
            // For example, active views 300 and 200 wide give 500, and a region with no active
            // views gives 0. Each active view must be a UserControl.
            return region.ActiveViews.Cast<System.Windows.Controls.UserControl>().Sum(activeView => activeView.ActualWidth);
        }
        public double ViewHeight(string regionName)
        {
            IRegion region = this.RegionManager.Value.Regions[regionName];
            return region.ActiveViews.Cast<System.Windows.Controls.UserControl>().Sum(activeView => activeView.ActualHeight);
        }
    }
}
