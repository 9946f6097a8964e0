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
        
        public bool IsReady => Data != null;

        public virtual string GameStaticDataFilePath => Data?.GameStaticDataUrl;

        public void SetData(PreloginData data)
        {
            Data = data;
        }
    }
}
