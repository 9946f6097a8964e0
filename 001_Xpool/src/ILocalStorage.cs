/*
 * Typed storage keyed either by type alone or by an explicit string key.
 */
namespace XPool
{
    public interface ILocalStorage
    {
        void ClearData<T>();
        T GetData<T>();
        T GetData<T>(string key);
        void SetData<T>(T data);
        void SetData<T>(string key, T data);
    }
}
