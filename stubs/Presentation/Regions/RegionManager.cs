// Stand-in for the Composite Application Library's region manager: only what MefBasic calls.
namespace Microsoft.Practices.Composite.Presentation.Regions
{
    using System.Collections.Generic;
    using System.Windows;
    using System.Windows.Controls;
    using Microsoft.Practices.Composite.Regions;

    /// <summary>
    /// Holds the regions that a view declares with the attached RegionName property.
    /// </summary>
    public class RegionManager : IRegionManager
    {
        public static readonly DependencyProperty RegionNameProperty =
            DependencyProperty.RegisterAttached("RegionName", typeof(string), typeof(RegionManager));

        public RegionManager()
        {
            this.Regions = new Dictionary<string, IRegion>();
        }

        public IDictionary<string, IRegion> Regions { get; private set; }

        public static void SetRegionName(DependencyObject element, string value)
        {
            element.SetValue(RegionNameProperty, value);
        }

        public static string GetRegionName(DependencyObject element)
        {
            return (string)element.GetValue(RegionNameProperty);
        }

        /// <summary>
        /// Adds a region for each ContentControl in the element's logical tree that has a RegionName.
        /// </summary>
        public void AddRegions(DependencyObject element)
        {
            string regionName = GetRegionName(element);
            if (regionName != null)
            {
                this.Regions.Add(regionName, new Region((ContentControl)element));
            }
            foreach (object child in LogicalTreeHelper.GetChildren(element))
            {
                var childElement = child as DependencyObject;
                if (childElement != null)
                {
                    this.AddRegions(childElement);
                }
            }
        }
    }
}
