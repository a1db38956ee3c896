// Stand-in for Firebase and Unity Ads (UnityEngine.Advertisements): only the members the game's scripts call (none; the namespaces are imported).
namespace Firebase
{
    public sealed class FirebaseApp
    {
    }
}

namespace UnityEngine.Advertisements
{
    public static class Advertisement
    {
    }
}
