// Stand-in for the Composite Application Library's single active view region: only what MefBasic calls.
namespace Microsoft.Practices.Composite.Presentation.Regions
{
    using System.Collections.Generic;
    using System.Linq;
    using System.Windows.Controls;
    using Microsoft.Practices.Composite.Regions;

    /// <summary>
    /// A region hosted by a ContentControl, which shows the active view.
    /// </summary>
    public class Region : IRegion
    {
        private readonly ContentControl host;

        private readonly List<object> views = new List<object>();

        public Region(ContentControl host)
        {
            this.host = host;
        }

        public IEnumerable<object> Views
        {
            get { return this.views; }
        }

        public IEnumerable<object> ActiveViews
        {
            get { return this.views.Where(view => view == this.host.Content); }
        }

        public void Add(object view)
        {
            this.views.Add(view);
        }

        public void Activate(object view)
        {
            this.host.Content = view;
        }
    }
}
