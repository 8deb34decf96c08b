/*
 * Keeps two static lookup tables shared by all instances. I_Color is filled in Start with fixed
 * string keys mapped to hex colour strings. CoordinateDate maps integer keys to x,y positions read
 * from an EquipInside data file. LoadEquipInside starts GetNetVer, which compares a remote version
 * number with the cached one and then either downloads fresh data through GetNetDate or parses the
 * cached file through GetLocalDate. Both parsers read records split by ';' with fields in the form
 * key#x#y, and the downloaded version and data are written under Global.APP_Path/cache for later
 * runs.
 */
using System;
using System.IO;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;


public class coordinate : MonoBehaviour {

	// Use this for initialization
	public static Dictionary<int,Vector2> CoordinateDate = new Dictionary<int,Vector2>();
	public static Dictionary<string ,string > I_Color= new Dictionary<string, string>();
	void Start () {
		I_Color["i_name"]="fedc33";
		I_Color["i_name_upgrade_lv"]="ffffff";
		I_Color["i_weight"]="ffffff";
		I_Color["i_flag"]="ccbb77";
		I_Color["i_sell_price"]="dc9855";
		I_Color["i_desp"]="ffff00";
		I_Color["i_need_ok"]="00ff00";
		I_Color["i_need_fail"]="ff0000";
		I_Color["i_duration"]="ffffff";
		I_Color["i_domain_base"]="87ba55";
		I_Color["i_value_base"]="ffffff";
		I_Color["i_validate"]="ffffff";
		I_Color["i_upgrade_star"]="ffff00";
		I_Color["i_value_add"]="3386b9";
		I_Color["i_domain_adv"]="ed6655";
		I_Color["i_value_jiping"]="3386b9";
		I_Color["i_value_upgrade"]="87ba55";
		I_Color["i_title_upgrade"]="ccbb77";
		I_Color["i_title_jiping"]="ccbb77";
		I_Color["i_title_plus_succ"]="ffff00";
		I_Color["i_title_plus_fail"]="aaaaaa";
		I_Color["i_value_plus_succ"]="ffffff";
		I_Color["i_value_plus_fail"]="aaaaaa";
		I_Color["i_domain_plus_succ"]="ffff00";
		I_Color["i_domain_plus_fail"]="aaaaaa";
		I_Color["i_invalidate"]="ffffff";
		I_Color["i_power"]="ff9900";
		I_Color["i_gray"]="646464";
	}
	

	public void LoadEquipInside(){
       // Any existing entry counts as loaded, so once either parser has added a key, later calls
       // do nothing.
       if (coordinate.CoordinateDate.Count > 0 ){return;}

       // Stopping by name first keeps a second call from running two version checks at once.
       base.StopCoroutine("GetNetVer");
	   base.StartCoroutine("GetNetVer");
 }
  	IEnumerator GetNetVer(){
      string verpath = InterSource.StaticData.MAINURL + "data/xml/EquipInside/EquipInsideVer.xml";
      WWW GetNetVer = new WWW(verpath);
      yield return GetNetVer;

      if (GetNetVer.error != null){
		 Debug.Log("GetNetVerError : " + GetNetVer.error + " URL = " + verpath);
         // A failed download is retried every 5 seconds, with no limit, by starting a fresh
         // GetNetVer; this run then ends.
         yield return new WaitForSeconds(5f);
         base.StartCoroutine("GetNetVer");
      }else{
         int netVer = 0 ;bool loadNetData = false;
         // If the reply is not a number, loadNetData stays false and the cached data is used.
         // Otherwise a newer remote version, such as remote 5 against local 4, or a missing cached
         // data file forces a download.
         if (int.TryParse(GetNetVer.text,out netVer)){
             if (netVer > this.GetLocalVer()){
                  loadNetData = true;
             }else{
                 string localsavepath = Global.APP_Path +"/cache/xml/EquipInside/EquipInside.xml";
                 if (!File.Exists(localsavepath)){
                     loadNetData = true;
                 }
             }
         }

         if (loadNetData)
         {
             string localverpath = Global.APP_Path + "/cache/xml/EquipInside/EquipInsideVer.xml";  
             // The new version is saved, as the downloaded bytes, before the data itself is
             // fetched.
             Global.WriteBytes(localverpath,GetNetVer.bytes);

             base.StopCoroutine("GetNetDate");
			 base.StartCoroutine("GetNetDate");
         }
         else
         {
             this.GetLocalDate();
         }
      }
    }
 

  private int GetLocalVer(){
      int verset = 0;
      string localverpath =Global.APP_Path +"/cache/xml/EquipInside/EquipInsideVer.xml";
      if (File.Exists(localverpath)){
         try{
            byte[] localverbyte = Global.ReadBytes(localverpath);
            if (localverbyte != null){
                string localverstr = System.Text.Encoding.UTF8.GetString(localverbyte, 0,localverbyte.Length);
                if (!string.IsNullOrEmpty(localverstr)){
                    // A missing, unreadable or non-numeric file leaves the version at 0.
                    int.TryParse(localverstr,out verset);                    
                }
                
            }
         }catch(SystemException ex){
             Debug.Log("GetLocalVerError " + ex.Message);
         }
      }  
    return verset;
 }

  
   private bool GetLocalDate(){

       bool loaded = false ;
      string localsavepath = Global.APP_Path +"/cache/xml/EquipInside/EquipInside.xml";
      if (File.Exists(localsavepath)){
         try{
            byte[] bytes = Global.ReadBytes(localsavepath);
            if (bytes != null){
                string localstr = System.Text.Encoding.UTF8.GetString(bytes, 0,bytes.Length);          
                if (!string.IsNullOrEmpty(localstr)){                  
                  string[] strs  = localstr.Split(new char[]{';'},StringSplitOptions.RemoveEmptyEntries);
                  int key = 0,_x = 0 , _y = 0 ;
                  // Records are read last to first, so when a key repeats the earliest record
                  // wins: "1#10#20;1#5#5" leaves key 1 at (10,20).
                  for (int i = strs.Length - 1; i >= 0 ; i-- )
                  {
                     string[] _str = strs[i].Split(new char[]{'#'},StringSplitOptions.RemoveEmptyEntries);
                     if (_str.Length < 3) continue;
                     // A field that fails to parse becomes 0, and records with fewer than three
                     // non-empty fields are skipped.
                     int.TryParse(_str[0],out key);int.TryParse(_str[1],out _x);int.TryParse(_str[2],out _y);
                     coordinate.CoordinateDate[key] = new Vector2(_x,_y);
                  }
                  
                 // loaded is true whenever the file had text, even if no record parsed.
                 loaded = true;
                }
            }

         }catch (SystemException ex){
             Debug.Log("GetLocalDateError " + ex.Message);
         }
      }

      return loaded;
   }

    IEnumerator GetNetDate(){
      string netpath = InterSource.StaticData.MAINURL + "data/xml/EquipInside/EquipInside.xml";
      WWW NetDate = new WWW(netpath);
      yield return NetDate;
      if (NetDate.error != null){
		  Debug.Log("GetNetDateError : " + NetDate.error + " URL = " + netpath);

          yield return new WaitForSeconds(5f);
          base.StartCoroutine("GetNetDate");
      }else{       
      string data = NetDate.text;
      string [] _arr = data.Split(new char []{';'},StringSplitOptions.RemoveEmptyEntries);
      int key =0,_x = 0, _y = 0;
      for (int i = _arr.Length -1; i >= 0  ; i--)
      {
          string[] _str = _arr[i].Split(new char[]{'#'},StringSplitOptions.RemoveEmptyEntries);
          if (_str.Length < 3) continue;
          int.TryParse(_str[0],out key);int.TryParse(_str[1],out _x);int.TryParse(_str[2],out _y);
          coordinate.CoordinateDate[key] = new Vector2(_x,_y);
      }

      //localsave
      string localsavepath = Global.APP_Path + "/cache/xml/EquipInside/EquipInside.xml";
      // The raw download is cached only after it has been parsed, so GetLocalDate later reads the
      // same format.
      Global.WriteBytes(localsavepath,NetDate.bytes);
                 }
    }
}
