// Stand-in for Prism 4 (Microsoft.Practices.Prism), which no registry here serves: the module
// contract only.
namespace Microsoft.Practices.Prism.Modularity
{
    public interface IModule
    {
        void Initialize();
    }
}
