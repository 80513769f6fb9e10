/// <summary>
/// A panel holding a list of selectable items.
/// </summary>
public interface IPanelListItemController
{
}
