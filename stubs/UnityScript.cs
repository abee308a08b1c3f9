// Stand-in for UnityScript's Array (a list of objects with an indexer) and an empty Boo runtime
// namespace, which the game's script imports.
using System.Collections.Generic;

namespace UnityScript.Lang
{
    public class Array : List<object>
    {
        public Array(IEnumerable<object> values) : base(values) { }
    }
}

namespace Boo.Lang.Runtime
{
    internal static class Empty { }
}
