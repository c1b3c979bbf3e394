namespace AnimationOrTween
{
	/// <summary>
	/// The play direction can be forward, reverse, or it can toggle based on which way it was previously played.
	/// </summary>

	public enum Direction
	{
		Reverse = -1,
		Toggle = 0,
		Forward = 1,
	}
}
