/// <summary>
/// A character on the map (DisplayMap.mTarget is the player's avatar): its object type (501 a
/// player character) and what it attacks.
/// </summary>
public class DisplayObjectPlayer
{
	public int mObjectType;
	public DisplayObjectPlayer AttackTarget;
}
