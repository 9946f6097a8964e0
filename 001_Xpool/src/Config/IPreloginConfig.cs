/*
 * Holds prelogin settings: two file paths, a readiness flag, and SetData to fill them from
 * PreloginData.
 */
namespace XPool.Config
{
    public interface IPreloginConfig
    {
        string ConfigFilePath { get; }
        string GameStaticDataFilePath { get; }
        bool IsReady { get; }
        void SetData(PreloginData data);
    }
}
