namespace AnimationOrTween
{
	/// <summary>
	/// What to do if the object this animation is attached to is disabled when the animation is activated.
	/// </summary>

	public enum EnableCondition
	{
		/// <summary>
		/// Do nothing, leaving the hierarchy intact, and potentially playing the animation on a disabled object.
		/// </summary>

		DoNothing = 0,

		/// <summary>
		/// Enable the object before playing the animation.
		/// </summary>

		EnableThenPlay = 1,
	}
}
