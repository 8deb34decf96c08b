/*
 * A collapsible group header for refine stones of one colour, shown with a sprite, a coloured name
 * and a count. SetData fills it and redraws it, and RefleshCount later changes only the count
 * label. Each click flips the open state, turns the state sign by 180 degrees when open and back
 * to zero when closed, and reports the colour and new state to the Wing panel.
 */
using UnityEngine;

public class RefineStoneItemParant : MonoBehaviour
{
    private string mTextureName;
    private string mName;
    private int mCount;
    /// <summary>
    /// Read by ShowColor through Show, so it must be set before SetData. It is also the key passed
    /// back to the panel on click.
    /// </summary>
    public int color;

    public UISprite mTexture;
    public UISprite mItemStateSign;
    public UILabel mNameLabel;
    public UILabel mCountLabel;

    public Shader mShader;

    private Wing Panel;
    /// <summary>
    /// Starts false, so the first click reports the group as open.
    /// </summary>
    private bool ChildState;

    private string colorValue = string.Empty;

    public void SetData(string texname, string name, int count, Wing panel)
    {
        mTextureName = texname;
        mName = name;
        mCount = count;
        Panel = panel;
        Show();
    }

    private void ShowItemTexture()
    {
        string url = string.Empty;

        url = "Wing/Refine/" + mTextureName + ".png";
        Texture texture = Resources.Load(url, typeof(Texture)) as Texture;
        if (texture != null)
        {
            Material mat = new Material(mShader);
            mat.mainTexture = texture;
            mTexture.material = mat;
            mTexture.transform.localScale = new Vector3(68, 68, 1);
            texture = null;
        }
    }

    private void Show()
    {
        mCountLabel.text = "(" + mCount + ")";
        // The texture name given to SetData is also used as the sprite name.
        mTexture.spriteName = mTextureName;
        ShowColor();
    }

    public void RefleshCount(int count)
    {
        mCount = count;
        mCountLabel.text = "(" + mCount + ")";
    }

    private void ShowColor()
    {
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

        // [-] closes the colour tag so that only the name is coloured. For a color outside 1 to 7
        // the name gets no opening tag.
        mNameLabel.text = colorValue + mName + "[-]";
    }

    void OnClick()
    {
        ChildState = !ChildState;
        if (ChildState)
        {
            mItemStateSign.transform.localRotation = Quaternion.Euler(new Vector3(0f, 0f, 180f));
        }
        else
        {
            mItemStateSign.transform.localRotation = Quaternion.Euler(Vector3.zero);
        }

        Panel.ClickTargetStoneItem(color,ChildState);
    }
}
