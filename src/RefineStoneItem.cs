/*
 * A list row for one refine stone. SetData stores the stone's name, count and lucky value with the
 * owning Wing panel and redraws the label. A click sends the stone's colour, name and lucky value
 * back to that panel. The color field is public and is read by Show, so it must be set before
 * SetData.
 */
using UnityEngine;

public class RefineStoneItem : MonoBehaviour
{
    public string mName;
    public int mCount;
    public int color;
    public int Level;
    public int mTypeId;
    public int mLuckyValue;

    public UILabel NameAndCountLabel;

    private Wing Panel;
    public GameObject Select;

    private string colorValue = string.Empty;

    public void SetData(string name, int count, int lucky, Wing panel)
    {
        mName = name;
        mCount = count;
        mLuckyValue = lucky;
        Panel = panel;
        Show();
    }

    public void Show()
    {
        // Values 1 to 7 pick an NGUI colour tag. Any other value keeps the previous tag, which
        // starts empty.
        switch (color)
        {
            case 1:
                colorValue = "[ff0000]";
                break;
            case 2:
                colorValue = "[ff8400]";
                break;
            case 3:
                colorValue = "[ffd800]";
                break;
            case 4:
                colorValue = "[00ff00]";
                break;
            case 5:
                colorValue = "[00ffff]";
                break;
            case 6:
                colorValue = "[00b1ff]";
                break;
            case 7:
                colorValue = "[f100ff]";
                break;
        }

        NameAndCountLabel.text = colorValue + mName + "[-](" + mCount + ")";
    }

    public void SelectShow(bool state)
    {
        Select.SetActive(state);
    }

    void OnClick()
    {
        Panel.UpdateComposePanelData(color, mName, mLuckyValue);
    }
}
