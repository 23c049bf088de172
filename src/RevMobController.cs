/*
 * Opens a RevMob session in Awake from the per-platform app ids and exposes full-screen ad and
 * ad-link calls on it, so these calls need Awake to have run first.
 */
using System.Collections.Generic;
using UnityEngine;

public class RevMobController : MonoBehaviour
{
 
    #region Revmob Ids per Platform
    private static readonly Dictionary<string, string> appIds = new Dictionary<string, string> (){
      {"Android", "YOUR_REVMOB_ANDROID_APP_ID"},
      {"IOS", "YOUR_REVMOB_IOS_APP_ID"}
   };
    #endregion
 
    private RevMob revmob;
 
    void Awake()
    {
        Debug.Log("Creating RevMob Session");
        revmob = RevMob.Start(appIds);
    }
 
    public void RunFullScreenAd()
    {
        revmob.ShowFullscreen();
    }

    public void ShowMoreGames()
    {
        revmob.OpenAdLink();
    }

}
