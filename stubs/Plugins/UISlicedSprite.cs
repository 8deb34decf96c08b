// Stand-in for NGUI's UISlicedSprite (2.x): a UISprite whose type is Sliced.
public class UISlicedSprite : UISprite
{
	public override Type type { get { return Type.Sliced; } }
}
