// Stand-in for UnityDI's activator provider: each resolve creates a new T and builds it up through the
// container (its [Dependency] properties set, then IDependent.OnInjected).
namespace UnityDI.Providers
{
    public class ActivatorObjectProvider<T> : IObjectProvider<T> where T : class, new()
    {
        public T GetObject(Container container)
        {
            var instance = new T();
            container.BuildUp(instance);
            return instance;
        }
    }
}
