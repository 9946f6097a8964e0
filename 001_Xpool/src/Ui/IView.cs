namespace XPool.UI
{
    /// <summary>Marks a view that a controller can pick out of the bound views by its type.</summary>
    public interface IView
    {
    }
}
