/// <summary>
/// A panel that opens and closes on its own.
/// </summary>
public interface IPanelController
{
}
