// Stands in for Unity namespaces the game imports but does not use (Assertions, Video, Sprites, TextCore, Unity.Profiling).

namespace UnityEngine.Assertions
{
    static class NamespaceHolder { }
}

namespace UnityEngine.Video
{
    static class NamespaceHolder { }
}

namespace UnityEngine.Sprites
{
    static class NamespaceHolder { }
}

namespace UnityEngine.TextCore
{
    static class NamespaceHolder { }
}

namespace Unity.Profiling
{
    static class NamespaceHolder { }
}
