/*
 * Tries a list of URLs one at a time, sending the same optional form and running the requests as
 * coroutines on the given MonoBehaviour. The first reply without an error goes to the success
 * handler and ends the sequence. Each failed WWW is collected, and the whole list goes to the
 * failed handler once the URLs run out.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class TryAllUrls
{
    MonoBehaviour mObj;
    string[] mUrls;
    WWWForm mForm;
    OneSuccessedHandler mSuccess;
    AllFailedHandler mFailed;

    List<WWW> mList;

    int mUrlIndex;

    public TryAllUrls(MonoBehaviour obj, string[] urls, WWWForm form, OneSuccessedHandler successHandler, AllFailedHandler failedHandler)
    {
        mObj = obj;
        mUrls = urls;
        mForm = form;
        mSuccess = successHandler;
        mFailed = failedHandler;

        mList = new List<WWW>();

        mUrlIndex = -1;
    }

    public void Connect()
    {
        // Resets the index and the failure list, so one instance can be reused.
        mUrlIndex = -1;
        mList.Clear();
        SubConnect(null);
    }

    void SubConnect(WWW www)
    {
        mUrlIndex++;
        if (0 <= mUrlIndex && mUrlIndex < mUrls.Length)
        {
            mObj.StartCoroutine(Coroutine(mUrls[mUrlIndex]));
        }
        else
        {
            mFailed(mList);
        }
    }

    IEnumerator Coroutine(string url)
    {
        // Sends a GET when no form is given, otherwise a POST.
        WWW www = (mForm == null) ? new WWW(url) : new WWW(url, mForm);
        yield return www;

        if (www.error == null)
        {
            mSuccess(www);
        }
        else
        {
            mList.Add(www);
            SubConnect(www);
        }
    }
}
