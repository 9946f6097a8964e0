/*
 * Production prelogin config that only supplies the location of its own config file on Firebase
 * Storage.
 */
namespace XPool.Config
{
    public class PreloginConfigProd : PreloginConfigBase
    {
        public override string ConfigFilePath =>
            AddressSetting("https://firebasestorage.googleapis.com/v0/b/YOUR_FIREBASE_BUCKET.appspot.com/o/Prelogin%2FPreloginConfigProd.json?alt=media");
    }
}
