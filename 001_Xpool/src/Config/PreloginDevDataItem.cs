/*
 * One named static-data URL offered as a choice in the dev selection list.
 */
namespace XPool.Config
{
    public class PreloginDevDataItem
    {
        public string Name;
        public string GameStaticDataUrl;
    }
}
