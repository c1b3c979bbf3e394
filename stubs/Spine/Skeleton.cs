// Stand-in for the rest of the Spine runtime (spine-csharp 2.1): the types that src/Spine's Timeline
// and TextureLoader name in their signatures. Nothing in src implements or calls those, so these
// hold nothing.
namespace Spine {
public class Skeleton {
}

public class Event {
}

public class AtlasPage {
}
}
