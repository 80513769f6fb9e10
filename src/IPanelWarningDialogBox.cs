/// <summary>
/// A dialog box that shows a warning.
/// </summary>
public interface IPanelWarningDialogBox
{
}
