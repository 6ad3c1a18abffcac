// Stand-in for the Composite Application Library's Bootstrapper: only what MefBasic calls.
namespace Microsoft.Practices.Composite.Modularity
{
    /// <summary>
    /// Builds and starts an application.
    /// </summary>
    public abstract class Bootstrapper
    {
        public abstract void Run();
    }
}
