namespace MefBasic
{
    /// <summary>
    /// The shell view that ShellPresenter binds.
    /// </summary>
    public interface IShellView : IView
    {
    }
}
