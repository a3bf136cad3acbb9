// Stand-in for the UnityUi library's Storages namespace: the character UI imports it and uses none of its types.
namespace UnityUi.Storages
{
}
