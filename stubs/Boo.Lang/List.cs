// Stand-in for the Boo runtime's Boo.Lang.List<T>, a growable list; the .NET list does its work.
namespace Boo.Lang
{
    public class List<T> : System.Collections.Generic.List<T>
    {
    }
}
