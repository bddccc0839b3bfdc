/// <summary>
/// Member names are lower-case two-letter language codes, as the comments show.
/// </summary>
public enum Languages
{
    ru, //Russian
    en, //English
    cs, //Czech
}
