using System.Collections.Generic;
using System.Text;
using LitJson;

/// <summary>
/// The wing tables of the resource server: the stones of each refine level and the refine stone
/// recipes. StartNetLoadJsonFile starts both downloads (through Global.netload); a table is read
/// once its file has arrived, on StartLoadJsonFile or when its load state is asked for.
/// </summary>
public class WingInfoLoader
{
	private const string WingRefinePath = "Json/Wing/wing_refine.json";
	private const string RefineStonePath = "Json/Wing/refine_stone_compose.json";

	private static WingInfoLoader mInstance;

	public static WingInfoLoader Instance
	{
		get
		{
			if (mInstance == null)
			{
				mInstance = new WingInfoLoader();
			}
			return mInstance;
		}
	}

	/// <summary>
	/// Refine level -> its stones; Count is the top level.
	/// </summary>
	public Dictionary<int, WingRefineInfo> WingRefineDic = new Dictionary<int, WingRefineInfo>();

	/// <summary>
	/// Stone made -> its recipe, in the file's order.
	/// </summary>
	public Dictionary<int, WingRefineStoneInfo> RefineStoneDic = new Dictionary<int, WingRefineStoneInfo>();

	public void StartNetLoadJsonFile()
	{
		StartLoadJsonFile(FileType.WingRefine);
		StartLoadJsonFile(FileType.RefiningStoneCompose);
	}

	public void StartLoadJsonFile(FileType type)
	{
		if (type == FileType.WingRefine && WingRefineDic.Count == 0)
		{
			string text = Read(WingRefinePath);
			if (text != null)
			{
				foreach (WingRefineInfo info in JsonMapper.ToObject<WingRefineInfo[]>(text))
				{
					WingRefineDic[info.mLevel] = info;
				}
			}
		}
		else if (type == FileType.RefiningStoneCompose && RefineStoneDic.Count == 0)
		{
			string text = Read(RefineStonePath);
			if (text != null)
			{
				foreach (WingRefineStoneInfo info in JsonMapper.ToObject<WingRefineStoneInfo[]>(text))
				{
					RefineStoneDic[info.mTargetItemId] = info;
				}
			}
		}
	}

	/// <summary>
	/// Whether the refine table is read.
	/// </summary>
	public bool GetLoadState()
	{
		StartLoadJsonFile(FileType.WingRefine);
		return WingRefineDic.Count > 0;
	}

	/// <summary>
	/// Whether the stone recipes are read.
	/// </summary>
	public bool GetLoadState2()
	{
		StartLoadJsonFile(FileType.RefiningStoneCompose);
		return RefineStoneDic.Count > 0;
	}

	public WingRefineInfo GetWingRefineInfoBykey(int level)
	{
		WingRefineInfo info;
		WingRefineDic.TryGetValue(level, out info);
		return info;
	}

	/// <summary>
	/// The file's text, or null while it is downloading.
	/// </summary>
	private static string Read(string path)
	{
		byte[] bytes = Global.netload.LoadData(path);
		return bytes == null ? null : Encoding.UTF8.GetString(bytes);
	}
}
