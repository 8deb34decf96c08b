using System.Collections.Generic;
using System.Text;

/// <summary>
/// The text of the bonuses that all owned titles add (InterGhost.mTitleAttributeDic: attribute
/// name -> summed value), one "name +value" a line.
/// </summary>
public class TitleAttributeBuilder
{
	private Dictionary<object, object> mAttributes;

	public TitleAttributeBuilder(Dictionary<object, object> attributes)
	{
		mAttributes = attributes;
	}

	public string Build()
	{
		StringBuilder text = new StringBuilder();
		foreach (KeyValuePair<object, object> pair in mAttributes)
		{
			if (text.Length > 0)
			{
				text.Append('\n');
			}
			text.Append(pair.Key).Append(" +").Append(pair.Value);
		}
		return text.ToString();
	}
}
