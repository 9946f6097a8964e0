/*
 * Development prelogin config that points at a dev config file on Firebase Storage and lets a
 * locally stored choice override the static-data path.
 */
using System.Collections.Generic;

namespace XPool.Config
{
    public class PreloginConfigDev : PreloginConfigBase
    {
        public const string GameStaticDataFilePathKey = "GameStaticDataFilePath";
        private readonly ILocalStorage _localStorage;
        
        public override string ConfigFilePath
        {
            get => AddressSetting("https://firebasestorage.googleapis.com/v0/b/YOUR_FIREBASE_BUCKET.appspot.com/o/Prelogin%2FPreloginConfigDev.json?alt=media");
        }

        /// <summary>
        /// A string saved under GameStaticDataFilePathKey wins; only when local storage yields null
        /// does this fall back to the downloaded URL, which is null before SetData.
        /// </summary>
        public override string GameStaticDataFilePath => _localStorage.GetData<string>(GameStaticDataFilePathKey) ?? Data?.GameStaticDataUrl;
        public List<PreloginDevDataItem> GameStaticDataUrls => Data?.GameStaticDataUrls;

        public PreloginConfigDev(ILocalStorage localStorage)
        {
            _localStorage = localStorage;
        }
    }
}
