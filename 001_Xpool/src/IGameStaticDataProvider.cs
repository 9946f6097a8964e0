/*
 * Holds the current GameStaticData, set either from an object or from a string.
 */
using XPool.GameData.StaticData;

namespace XPool
{
    public interface IGameStaticDataProvider
    {
        GameStaticData Current { get; }
        void SetData(GameStaticData remoteData);
        void SetData(string data);
    }
}
