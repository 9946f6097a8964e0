/*
 * Loader view with a readable and writable float progress value.
 */
namespace XPool
{
    public interface ILoaderView
    {
        float Progress01 { get; set; }
    }
}
