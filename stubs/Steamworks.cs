// Stand-in for Steamworks.NET: the namespace that SteamManager imports; nothing in it is called, and the empty
// class only makes the namespace exist.
namespace Steamworks
{
    /// <summary>
    /// Has no members here, unlike Steamworks.NET, whose SteamAPI has Init and RunCallbacks.
    /// </summary>
    public static class SteamAPI { }
}
