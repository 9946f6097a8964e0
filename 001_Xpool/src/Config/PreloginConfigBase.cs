/*
 * Holds the prelogin data once it arrives; the config counts as ready only after SetData supplies
 * a non-null value, and the static-data path is read from it.
 */
namespace XPool.Config
{
    public abstract class PreloginConfigBase : IPreloginConfig
    {
        protected PreloginData Data;
        
        public abstract string ConfigFilePath { get; }

        /// <summary>The address set in XPOOL_PRELOGIN_URL, else the given one.</summary>
        protected static string AddressSetting(string address) =>
            System.Environment.GetEnvironmentVariable("XPOOL_PRELOGIN_URL") ?? address;
        
        public bool IsReady => Data != null;

        public virtual string GameStaticDataFilePath => Data?.GameStaticDataUrl;

        public void SetData(PreloginData data)
        {
            Data = data;
        }
    }
}
