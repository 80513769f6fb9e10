/// <summary>
/// A dialog box answered with OK or Cancel.
/// </summary>
public interface IPanelYesNoDialogBox
{
}
