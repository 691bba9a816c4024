/// <summary>
/// Four states of a hidden object; NONE, being zero, is the default.
/// </summary>
public enum HiddenObjectState
{
    NONE,
    DEACTIVATED,
    ACTIVATED,
    FOUND
}
