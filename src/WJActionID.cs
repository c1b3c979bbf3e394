/*
 * Ids of the generic actions that WJUtils.CallAction_Void hands to the platform. They are int
 * constants rather than an enum because CallAction_Void also takes plain numbers.
 */
public static class WJActionID
{
	public const int AppClose = 1;
}
