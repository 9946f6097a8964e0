// Stand-in for Facebook.Unity.FB (Facebook's social sign-in SDK): there is no SDK here; Init only logs.
using XLog;

namespace Facebook.Unity
{
    public static class FB
    {
        public static void Init() => LogManager.Default.GetLogger("FB").Info("Init: no Facebook SDK in this build");
    }
}
