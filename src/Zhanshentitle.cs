/*
 * Flashes the Title sprite by swapping it between "zhanshen1" and "zhanshen2" each time at least
 * 0.2 seconds of frame time have built up, with status recording which one is showing.
 */
using UnityEngine;

public class ZhanShenTitle : MonoBehaviour {
    public UISprite Title;
    float _time;
    int status = 0;

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
        _time += Time.deltaTime;
        if (_time >= 0.2f)
        {
            if (status == 0)
            {
                Title.spriteName = "zhanshen2";
                status = 1;
            }
            else
            {
                Title.spriteName = "zhanshen1";
                status = 0;
            }
            _time = 0;
        }
	}
}
