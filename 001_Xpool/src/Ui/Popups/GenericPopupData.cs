/*
 * Immutable arguments for the generic popup: its title, its message and whether it offers an
 * accept button.
 */
namespace XPool.UI.Popups
{
public class GenericPopupData
{
    public string Title { get; }
    public string Description { get; }
    public bool IsAcceptable { get; }

    public GenericPopupData(string title, string description, bool isAcceptable)
    {
        IsAcceptable = isAcceptable;
        Title = title;
        Description = description;
    }
}
}
