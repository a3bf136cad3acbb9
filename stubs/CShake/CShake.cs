// Stand-in for the CShake camera-shake asset: the character UI imports its namespace and uses none of its types.
namespace Thinksquirrel.CShake
{
}
