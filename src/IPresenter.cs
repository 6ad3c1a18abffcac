namespace MefBasic
{
    /// <summary>
    /// A presenter bound to a view of type T.
    /// </summary>
    public interface IPresenter<T> where T : IView
    {
    }
}
