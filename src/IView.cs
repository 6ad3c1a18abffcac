namespace MefBasic
{
    /// <summary>
    /// A view whose bindings resolve against the presenter that APresenter sets as its DataContext.
    /// </summary>
    public interface IView
    {
        object DataContext { set; }
    }
}
