// Stand-in for DOTween's enums, delegates and plug-in option types (DG.Tweening).
namespace DG.Tweening
{
    public delegate void TweenCallback();
    public delegate void TweenCallback<in T>(T value);

    // The curves the game asks for; a tween not given one eases out (OutQuad).
    public enum Ease { Linear, OutQuad, InOutSine, InOutCubic }

    // Restart: each loop runs start to end; Yoyo: every other loop runs back.
    public enum LoopType { Restart, Yoyo }

    // Fast: to the given angles the shortest way; LocalAxisAdd: by the given angles on top of the local rotation.
    public enum RotateMode { Fast, LocalAxisAdd }
}

namespace DG.Tweening.Core
{
    public delegate T DOGetter<out T>();
    public delegate void DOSetter<in T>(T pNewValue);
}

namespace DG.Tweening.Plugins.Options
{
    public struct FloatOptions { }
    public struct ColorOptions { }
    public struct VectorOptions { }
    public struct QuaternionOptions { }
}

namespace DG.Tweening.Plugins
{
    // Imported by the game; nothing in it is used.
    static class NamespaceHolder { }
}
