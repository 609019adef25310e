// Stand-ins for namespaces the scripts name only in a using line (DOTween, the Unity editor, OneSignal's JSON): each holds nothing else.
namespace DG.Tweening { public static class Placeholder { } }
namespace UnityEditor { public static class Placeholder { } }
namespace OneSignalPush.MiniJSON { public static class Placeholder { } }
