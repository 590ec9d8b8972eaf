/// <summary>
/// The languages of the texts.
/// </summary>
public enum TextLanguageId
{
}
