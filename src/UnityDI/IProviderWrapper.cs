/*
 * Internal untyped provider that returns an object from a Container.
 */
namespace UnityDI
{
    interface IProviderWrapper
    {
        object GetObject(Container container);
    }
}
