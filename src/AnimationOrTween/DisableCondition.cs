namespace AnimationOrTween
{
	/// <summary>
	/// What to do if the object this animation is attached to is disabled.
	/// </summary>

	public enum DisableCondition
	{
		/// <summary>
		/// Do not disable the object when the animation finishes.
		/// </summary>

		DoNotDisable = 0,

		/// <summary>
		/// Disable the object attached to this animation when the animation finishes playing in the reverse direction.
		/// </summary>

		DisableAfterReverse = -1,

		/// <summary>
		/// Disable the object attached to this animation when the animation finishes playing in the forward direction.
		/// </summary>

		DisableAfterForward = 1,
	}
}
