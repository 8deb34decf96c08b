/// <summary>
/// Sliced sprite whose overridden type always reports Tiled.
/// </summary>
[UnityEngine.ExecuteInEditMode]
public class UITiledSprite : UISlicedSprite
{
	public override Type type { get { return Type.Tiled; } }
}
