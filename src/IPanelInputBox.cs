/// <summary>
/// A panel asking for a line of text.
/// </summary>
public interface IPanelInputBox
{
}
