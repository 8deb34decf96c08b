/// <summary>
/// The tables of WingInfoLoader.
/// </summary>
public enum FileType
{
	WingRefine,
	RefiningStoneCompose,
}
