// Stand-in for the UnityUi library's Widgets namespace: the dialog view imports it and uses none of its
// widgets, so it holds no types here.
namespace UnityUi.Widgets
{
}
