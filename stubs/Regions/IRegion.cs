// Stand-in for the Composite Application Library's IRegion: only what MefBasic calls.
namespace Microsoft.Practices.Composite.Regions
{
    using System.Collections.Generic;

    /// <summary>
    /// A named place in the shell that holds views and shows the active one.
    /// </summary>
    public interface IRegion
    {
        IEnumerable<object> Views { get; }

        IEnumerable<object> ActiveViews { get; }

        void Add(object view);

        void Activate(object view);
    }
}
