// Stand-in for Zenject.Helpers.SceneContextProvider (the maker's Zenject helper, written from its one caller):
// the container of the most recently installed SceneContext that is still alive.
namespace Zenject.Helpers
{
    public static partial class SceneContextProvider
    {
        public static DiContainer Container
        {
            get
            {
                var context = SceneContext.LastInstalled();
                if (context == null)
                    throw new ZenjectException("SceneContextProvider: no SceneContext is installed");
                return context.Container;
            }
        }
    }
}
