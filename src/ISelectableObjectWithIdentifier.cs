/// <summary>
/// Marks the items the selection lists hold: players, rewards or punishments and board summaries.
/// </summary>
public interface ISelectableObjectWithIdentifier {
}
