/// <summary>
/// Check applied to the text of an input box: true when the text is accepted.
/// </summary>
public delegate bool InputFilter(string input);
