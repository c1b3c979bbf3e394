// Stand-in for namespaces that src imports (`using`) but takes nothing from: priratix, Core.Sound and
// Holoville.HOTween.Examples. A namespace exists only while it holds a type, so each one holds a single
// internal empty placeholder class.
namespace priratix
{
    internal class PriratixPlaceholder { }
}

namespace Core.Sound
{
    internal class CoreSoundPlaceholder { }
}

namespace Holoville.HOTween.Examples
{
    internal class HOTweenExamplesPlaceholder { }
}
