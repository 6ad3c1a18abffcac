namespace MefBasic
{
    /// <summary>
    /// The main window that MainWindowPresenter binds.
    /// </summary>
    public interface IMainWindow : IView
    {
    }
}
