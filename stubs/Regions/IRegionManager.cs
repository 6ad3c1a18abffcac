// Stand-in for the Composite Application Library's IRegionManager: only what MefBasic calls.
namespace Microsoft.Practices.Composite.Regions
{
    using System.Collections.Generic;

    public interface IRegionManager
    {
        /// <summary>
        /// The regions by name.
        /// </summary>
        IDictionary<string, IRegion> Regions { get; }
    }
}
