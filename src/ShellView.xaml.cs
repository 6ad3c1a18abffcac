/*
 * The shell's WPF view, exported to MEF as IShellView. Setting DataContext through IView assigns
 * the control's own DataContext.
 */
using System.ComponentModel.Composition;
using System.Windows.Controls;

namespace MefBasic
{
    [Export(typeof(IShellView))]
    public partial class ShellView : UserControl, IShellView, IView
    {
        [ImportingConstructor]
        public ShellView()
        {
            InitializeComponent();
        }
        #region IView Members

        object IView.DataContext
        {
            set { base.DataContext = value; }
        }

        #endregion
    }
}
