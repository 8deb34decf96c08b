/*
 * Static helpers for titles: two checks against the main character's title dictionary, and an
 * asynchronous picture loader that fills a given UI texture.
 */
using System.Collections.Generic;
using UnityEngine;

public class TitleUtil
{
    /// <summary>
    /// 通过isUsed属性来判断是否已经使用这个称号
    /// </summary>
    public static bool CheckUsed(TitleDef titleDef)
    {
        bool result = false;
        Dictionary<int, object> titleDic = Global.mInterClient.mMainCharacter.mTitleDic;
        // A title missing from the dictionary counts as not used. For a title that is present, the
        // result comes from Global.CheckBinary on its state value with 1.
        if (titleDic.ContainsKey(titleDef.id))
        {
            Dictionary<object, object> titleData = (Dictionary<object, object>)titleDic[titleDef.id];
            int state = (int)titleData["state"];
            result = Global.CheckBinary(state, 1);
        }
        return result;
    }

    /// <summary>
    /// 通过isHas属性来判断是否已经获得该称号
    /// </summary>
    public static bool CheckHas(TitleDef titleDef)
    {
        bool result = false;
        Dictionary<int, object> titleDic = Global.mInterClient.mMainCharacter.mTitleDic;
        // Owning a title means only that its id is a key in the dictionary, whatever its state.
        if (titleDic.ContainsKey(titleDef.id))
        {
            result = true;
        }
        return result;
    }

    /// <summary>
    /// 加载单张称号图片
    /// </summary>
    public static void LoadOneTitleTexture(string fileName, UITexture texture)
    {
        string url = "data/ch/" + fileName + ".png";
        // The target texture travels as the callback param, so the reply knows which slot to fill.
        SuperNetLoad.LoadData(url, LoadOneTitleTextureDone, texture);
    }

    static void LoadOneTitleTextureDone(object retValue, object param)
    {
        byte[] bytes = (byte[])retValue;
        UITexture uiTexture = (UITexture)param;
        if (bytes == null || uiTexture == null)
        {
            return;
        }
        Texture2D texture = Global.byte2texture(bytes);
        if (texture != null)
        {
            uiTexture.mainTexture = texture;
            uiTexture.gameObject.SetActive(true);
            uiTexture.MakePixelPerfect();
        }
    }
}
