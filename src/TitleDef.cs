/// <summary>
/// One title of the definitions file (data/ch/title.json on the resource server): its id, its
/// place in the list, its texts, its picture (data/ch/&lt;picName&gt;.png) and the class that
/// can have it (100 warrior, 101 mage, 102 taoist).
/// </summary>
public class TitleDef
{
	public int id;
	/// <summary>
	/// Lower comes first.
	/// </summary>
	public int priority;
	/// <summary>
	/// The bonus of the title, as text.
	/// </summary>
	public string descrption;
	public string type;
	public string getWay;
	public string time;
	public string picName;
	public int job;
}
