/*
 * Declares the texture loading contract for atlas pages and texture wrap modes.
 */
using System;
using Spine;

namespace Spine {
public interface TextureLoader {
	void Load (AtlasPage page, String path);
	void Unload (Object texture);
}

public enum TextureWrap {
	MirroredRepeat, ClampToEdge, Repeat
}
}
