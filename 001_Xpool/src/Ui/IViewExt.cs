/*
 * Returns the first view in the list that is of type T, cast to T; First throws
 * InvalidOperationException when none matches.
 */
using System.Collections.Generic;
using System.Linq;

namespace XPool.UI
{
    public static class IViewExt
    {
        public static T GetViewOfType<T>(this IList<IView> list) where T : IView
        {
            return (T)list.First(p => p is T);
        }
    }
}
