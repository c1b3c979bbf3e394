/*
 * Static helpers shared across the game for banner ads, the counted full-screen ad, purchase
 * checks, product price data and sound playback. Every sound call goes through SoundTemplate
 * entries: a key maps to a template whose Name lists one or more clip files separated by ':', and
 * one of them is picked at random. String-keyed 2D sounds swap in a '_boy' variant when the
 * current player is not a girl, using the list InitBoysSounds builds. They also remember the last
 * playback id per key, so that sound can later be stopped, paused or resumed. Ad layout relies on
 * ShowAds having recorded the last banner position.
 */
using System;
using UnityEngine;
using System.IO;
using System.Collections.Generic;
using System.Text;
using PlistCS;

public class Common
{
    public enum AdsPosition
    {
        Top,
        Bottom
    };

    //common consts
    public const string URL_TWITTER = "http://twitter.com/examplegames";
    public const string URL_FACEBOOK = "http://studio.example/t+wxhp";
    public const string URL_FOR_PARENTS = "http://studio.example/for_parents.html";

    public const string MESSAGE_RESET = "Reset?|Are you sure you want to reset?";
    public const string MESSAGE_GOHOME = "Are you sure you want to start over? All changes will be lost.";
	
	public const string FACEBOOK_APPID = "YOUR_FACEBOOK_APP_ID";
	public const string FACEBOOK_SHARE = "";

	//save to album folder
	public const string SAVETO_ALBUM_FOLDER = "PetFireman";

	//package name
	public const string PACKAGE_NAME = "com.torvilor.petfireman";
	//descriptive name
	public const string DESCRIPTION_NAME = "萌宠小英雄之消防员";
	//Workbench id
	public const string THIS_APP_ID = "YOUR_WORKBENCH_APP_ID";
	//App
	public const string THIS_APP_STORE_URL = "market://details?id=com.torvilor.petfireman";
	public const string THIS_APP_STORE_URL_LONG = "https://play.google.com/store/apps/details?id=com.torvilor.petfireman";
	//android ads id
    public const string GOOGLE_ADS_ID = "YOUR_ADMOB_BANNER_ID";
    public const string GOODLE_ADS_ID_INTERSTITIAL = "YOUR_ADMOB_INTERSTITIAL_ID";

    //Feedback sytle parameters
    public const string EMAIL_FEEDBACK = "contact@studio.example|反馈 萌宠小英雄之消防员!(Android) V";
    //email for sharing sytle parameters
    public const string EMAIL_SHARE = "|萌宠小英雄之消防员!|找到一个很好玩的儿童游戏，赶快下载下来玩玩吧!\n\n 这是下载地址: https://play.google.com/store/apps/details?id=com.torvilor.petfireman|";

    //RATE sytle parameters
    //RATE_TITLE if set "",will use the default title of Home+Gamename
    public const string RATE_TITLE = "";
    //RATE_MESSAGE if set "",will use the default title of HomeRATE_MESSAGE
    public const string RATE_MESSAGE = "If you like this game please rate it to keep free updates coming. Thanks!";
    //RATE_URL if set "",will use the default title of Home+RATE_URL
    public const string RATE_URL = THIS_APP_STORE_URL_LONG;
    //if rated on the current version, rate again or not
    public const bool RATE_NEW_VERSION_RATE_AGAIN = false;

    //more game params
    public const string URL_MOREGAME_DEF = "market://search?q=libiitech&c=apps";

    /// <summary>
    /// Cached purchase state; the launch sequence refreshes it from IsInAppPurchased rather than on
    /// each query.
    /// </summary>
    public static bool s_IsPurchasedAll = false;//in app purchase flag 

    /////////////////////////////////////////////////////////
    //ads and chart boost
    public static string QueryGetAllIapId()
    {
        return "20150317petfiremangetall";
    }

    public static bool IsInAppPurchased()
    {
        return WJUtils.IsInAppPurchased(QueryGetAllIapId());
    }

    /// <summary>
    /// Last position passed to ShowAds while ads were not removed; SetUIAnchorOffsetByAds reads it
    /// to decide which screen edge to cover.
    /// </summary>
    static AdsPosition s_lastAdPos = AdsPosition.Bottom;

    //bottom "-2", top -1
    public static void ShowAds(AdsPosition adPos)
    {
        if (Common.IsAdsRemoved())
        {
            return;
        }

        // Recorded only when a banner is actually requested, so a removed-ads state keeps the
        // previous value.
        s_lastAdPos = adPos;

        int ypos = (adPos==AdsPosition.Bottom) ? -2 : -1;
        WJUtils.ShowAds(GOOGLE_ADS_ID, '5', -2, ypos);
    }

    public static AdsPosition GetAdsLastPos()
    {
        return s_lastAdPos;
    }

    public static void ShowAdsLastPos()
    {
        ShowAds(s_lastAdPos);
    }

    // Real Pixel size on current device
    public static Vector2 GetAdsRealSize()
    {
        if (IsAdsRemoved())
        {
            return Vector2.zero;
        }
        return WJUtils.GetAdsRealSize('5');
    }

    public static Vector2 GetAdsRealSizeNgui()
    {
        // Converts device pixels into NGUI units, which widget dimensions use.
        return WJUtils.Pixel2Ngui(GetAdsRealSize());
    }

    public static bool IsAdsRemoved()
    {
        return WJUtils.IsAdsRemoved();
    }

    public static bool IsAdsReallyVisible()
    {
        return WJUtils.IsAdsReallyVisible();
    }

    // 计算广告的高度,并全局的调整anchor，让广告和ui不要重叠
    // 参数anchorGoPaths需要调整的anchor从UI_ROOT开始的全路径no/slash开始
    public static void SetUIAnchorOffsetByAds(string[] anchorGoPaths)
    {
        // Each call keeps 60% of the mask height and of each anchor offset and moves 40% toward
        // the target, so repeated calls ease toward the final layout instead of jumping.
        bool isAdsVisible = IsAdsReallyVisible();
        GameObject uiRoot = GameObject.Find("UI Root");
        Transform uiRootTransform = uiRoot.transform;
        GameObject adsMask = null;

        // The mask is found by name under UI Root. It is created from a prefab the first time a
        // banner is visible and reused afterwards.
        Transform tempGo = uiRootTransform.Find("AdsMask");
        if (tempGo)
        {
            adsMask = tempGo.gameObject;
        }

        float anchorOffsetY = 0;
        if (isAdsVisible)
        {
            AdsPosition adPos = GetAdsLastPos();
            Vector2 realSize = GetAdsRealSizeNgui();
            if (adsMask == null)
            {
                adsMask = NGUITools.AddChild(uiRoot, Resources.Load("UI/Base/Prefabs/AdsMask") as GameObject);
                adsMask.name = "AdsMask";
            }
            UIAnchor ad_anchor = adsMask.GetComponent<UIAnchor>();
            UISprite ad_sprite = adsMask.GetComponent<UISprite>();

            // Example: a current height of 100 and a banner of 50 NGUI units give (int)(60 + 20) =
            // 80; later calls give 68, then 60, closing in on 50. The width stays 1536.
            ad_sprite.SetDimensions(1536, (int)(ad_sprite.height * 0.6f + 0.4f * realSize.y));

            if (adPos == AdsPosition.Bottom)
            {
                ad_anchor.side = UIAnchor.Side.Bottom;
                ad_sprite.pivot = UIWidget.Pivot.Bottom;
            }
            else
            {
                ad_anchor.side = UIAnchor.Side.Top;
                ad_sprite.pivot = UIWidget.Pivot.Top;
            }
            adsMask.SetActive(true);
            ad_anchor.enabled = true;
            // Anchor offsets use raw device pixels, not NGUI units. A 100 px bottom banner gives a
            // target of +100, pushing UI up; a top banner gives -100, pushing it down.
            Vector2 realPixelSize = GetAdsRealSize();
            anchorOffsetY = -realPixelSize.y;
            if (adPos == AdsPosition.Bottom)
            {
                anchorOffsetY = -anchorOffsetY;
            }
        }
        else if (adsMask)
        {
            // With no visible banner the mask only shrinks: 80 becomes 48, then 28, and the int
            // cast eventually reaches 0.
            UISprite ad_sprite =adsMask.GetComponent<UISprite>();
            UIAnchor ad_anchor = adsMask.GetComponent<UIAnchor>();

            ad_sprite.SetDimensions(1536, (int)(ad_sprite.height*0.6f));
            ad_anchor.enabled = true;
        }

        UIAnchor anchor_temp;
        foreach(string goPath in anchorGoPaths)
        {
            // Paths not found under UI Root are skipped; a found path must carry a UIAnchor.
            if (!uiRootTransform.Find(goPath))
            {
                continue;
            }
            anchor_temp = uiRootTransform.Find(goPath).GetComponent<UIAnchor>();
            if (anchor_temp.pixelOffset.y != anchorOffsetY)
            {
                // Example: an offset of 0 with a target of 100 becomes 40, then 64, then 78.4.
                // With no visible banner the target is 0, so offsets decay back toward zero.
                anchor_temp.pixelOffset.y = anchor_temp.pixelOffset.y * 0.6f + 0.4f * anchorOffsetY;

                anchor_temp.enabled = true;
            }
        }
    }

	//try show chart boost
    public static void ShowChartBoost(bool forceCount = false, bool forceShow = false,
      WJUtils.ChartboostLocation location = WJUtils.ChartboostLocation.HomeScreen)
    {
        // The counter is incremented even when the check below returns early because ads were
        // removed.
        ChartBoostAddCounter();
        ChartBoostCheckCounterAndShow(forceCount, forceShow, location);
    }

    /// <summary>
    /// Counted calls since the last full-screen ad was shown, shared by every caller.
    /// </summary>
    static int s_chartBoostCount = 0;

    public static void ChartBoostAddCounter()
    {
        s_chartBoostCount++;
    }

    public static void ChartBoostCheckCounterAndShow(bool forceCount = false, bool forceShow = false,
        WJUtils.ChartboostLocation location = WJUtils.ChartboostLocation.HomeScreen)
    {
        // If purchased then return
        if(WJUtils.IsAdsRemoved() &&!forceShow)
        {
            return;
        }
        // Without forcing, every second counted call shows an ad: call 1 leaves the count at 1,
        // and call 2 reaches 2, shows the ad and resets to 0.
        if (s_chartBoostCount == 2 || forceCount || forceShow)
        {
            // clear counter 
            WJUtils.ShowChartboost(location);
            s_chartBoostCount = 0;
        }
    }

    public static List<object> GetProductInfoList()
    {
        List<object> productInfos;
        // A copy under the caches folder, when present, takes priority over the one bundled in
        // streaming assets.
        string filepath = WJUtils.GetCachesFolderPath(string.Empty) + "Data/Raw/store/productInfo.plist";
        string productInfoPath = "store/productInfo.plist";
        if (File.Exists(filepath))
        {
            productInfos = (List<object>)Plist.readPlist(filepath);
        }
        else
        {
            string data = WJUtils.ReadStreamingAssetsFileAllText(productInfoPath);
            // The bundled file arrives as text and is turned back into bytes with the platform
            // default encoding for the parser. The plist root must be an array, or the cast
            // throws.
            productInfos = (List<object>)Plist.readPlist(Encoding.Default.GetBytes(data));
        }
        return productInfos;
    }

    public static string GetProductPriceByIapId(List<object> productInfoList, string iapId)
    {

        // Each entry must be a dictionary with string productID and productPrice values. The first
        // match wins, and "unknown" comes back when nothing matches.
        foreach (object obj in productInfoList)
        {
            Dictionary<string, object> dic = (Dictionary<string, object>)obj;
            if ((string)dic["productID"] == iapId)
            {
                return (string)dic["productPrice"];
            }
        }
        return "unknown";
    }

    public static string GetProductPriceByIapId(string iapId)
    {
        // Reads and parses the plist again on every call; to look up several prices, pass one list
        // to the other overload.
        List<object> productInfos = GetProductInfoList();
        return GetProductPriceByIapId(productInfos, iapId);
    }

    // Sound Effects in 3D world space
    public static void PlaySoundEffect3D(GameObject go, string soundKey, bool isloop, 
        float minDis, float maxDis, float volume, float delay, int audioSourceIndex = 0)
    {
        AudioSource au_src;
		AudioSource[] ass = go.GetComponents<AudioSource>();
		// When the object has no source at audioSourceIndex, one new AudioSource is added with
		// playOnAwake off and used for this play.
		if(ass.Length <= audioSourceIndex)
		{
			au_src = go.AddComponent<AudioSource>();
			au_src.playOnAwake = false;
		}
		else
			au_src = ass[audioSourceIndex];
        SoundTemplate st;
        if (!SoundTemplate.Dic().TryGetValue(soundKey, out st))
        {
            Debug.Log("not found SoundEffect key:" + soundKey);
            return;
        }

        string[] fnames = st.Name.Split(':');
        // One of the ':'-separated file names is chosen at random on each play.
        string fname = fnames[WJUtils.RandomInt(fnames.Length)];
        au_src.clip = Resources.Load<AudioClip>("Audio/" + fname);
        au_src.loop = isloop;
        au_src.volume = volume;
        // Linear rolloff: the sound is at full volume up to minDis and fades to silence at maxDis.
        au_src.rolloffMode = AudioRolloffMode.Linear;
        au_src.minDistance = minDis;
        au_src.maxDistance = maxDis;
        
        au_src.PlayDelayed(delay);
    }

    // Override use template
    public static void PlaySoundEffect3D(GameObject go, string soundKey, int audioSourceIndex = 0)
    {
        SoundTemplate st;
        if (!SoundTemplate.Dic().TryGetValue(soundKey, out st))
        {
            Debug.Log("not found SoundEffect key:" + soundKey);
            return;
        }
        // The template supplies loop, volume and delay; the audible range is fixed at 30 to 300
        // units.
        PlaySoundEffect3D(go, soundKey, st.IsLoop, 30f, 300f, st.Volume, st.Delay, audioSourceIndex);
    }

    public static void StopSoundEffect3D(GameObject go, int audioSourceIndex = -1)
    {
        AudioSource[] ass = go.GetComponents<AudioSource>();
        // -1 stops every AudioSource on the object; an index past the end does nothing.
        if(audioSourceIndex==-1){
            foreach (AudioSource au in ass)
            {
                au.Stop();
            }
        }else if (audioSourceIndex < ass.Length)
        {
            ass[audioSourceIndex].Stop();
        }
    }

    /// <summary>
    /// Last playback id per resolved key. Each tracked play overwrites it, so key-based stop, pause
    /// and resume reach only the latest instance.
    /// </summary>
    static Dictionary<string, int> s_soundIds = new Dictionary<string, int>();

    /// <summary>
    /// Base keys that have a '_boy' counterpart.
    /// </summary>
    static List<string> s_boysounds = new List<string>();

    public static void InitBoysSounds()
    {
        s_boysounds.Clear();
        Dictionary<string, SoundTemplate> dic = SoundTemplate.Dic();
        foreach (KeyValuePair<string, SoundTemplate> kvp in dic)
        {
            if (kvp.Key.Contains("_boy"))
            {
                // Example: a template key 'Common:cheer_boy' adds 'Common:cheer'. Clearing first
                // lets this run again without duplicates.
                s_boysounds.Add(kvp.Key.Replace("_boy", string.Empty));
            }
        }
    }

    public static int PlaySoundEffect(string soundKey)
    {

        // Example: with 'Common:cheer' listed and a player who is not a girl, the key becomes
        // 'Common:cheer_boy' before lookup.
        if (s_boysounds.Contains(soundKey)&&!Singleton<GameManager>.Instance.Isgirl())
        {
            soundKey += "_boy";
        }

        SoundTemplate st;
        if (!SoundTemplate.Dic().TryGetValue(soundKey, out st))
        {
            Debug.Log("not found SoundEffect key:" + soundKey);
            return -1;
        }
        return PlaySoundEffect(soundKey, st.Delay, st.IsLoop, st.Volume);
    }

    public static void PlaySoundEffectOneShot(string soundKey)
    {
        SoundTemplate st;
        if (!SoundTemplate.Dic().TryGetValue(soundKey, out st))
        {
            Debug.Log("not found SoundEffect key:" + soundKey);
            return;
            
        }
        // Passes on the template already found so it is not looked up twice. No '_boy' swap
        // happens here, and one-shot plays are not recorded in s_soundIds.
        PlaySoundEffect(soundKey, st.Delay, st.IsLoop, st.Volume, true, st);
    }

    public static int PlaySoundEffect(string soundKey, float delay = 0, bool isLoop = false, float volume = 1, bool bOneShot = false, SoundTemplate st = null)
    {
        int soundid = -1;
        if (st==null&&!SoundTemplate.Dic().TryGetValue(soundKey, out st))
        {
            Debug.Log("not found SoundEffect key:" + soundKey);
            return -1;
        }

        string[] fnames = st.Name.Split(':');
        if(fnames.Length==0)
        {
            return -1;
        }
        // Random.Range with int bounds excludes the upper bound, so the index runs from 0 to
        // Length-1.
        string fname = fnames[UnityEngine.Random.Range(0, fnames.Length)];
        // An empty Name, or an empty segment such as the middle of 'a::b', gives an empty file
        // name, and nothing plays.
        if (fname == string.Empty)
        {
            return -1;//error key has no sound
        }
        

        if (bOneShot)
        {
            // One-shot plays leave soundid at -1, so the caller gets -1 even on success.
            WJSound2D.PlayEffectOneShot("Audio/" + fname, volume);
        }
        else
        {
            soundid = WJSound2D.PlayEffect("Audio/" + fname, isLoop, volume, delay);
            //return key and id for looping sound
            if (soundid != -1)
            {
                if (s_soundIds.ContainsKey(soundKey))
                {
                    s_soundIds[soundKey] = soundid;
                }
                else
                {
                    s_soundIds.Add(soundKey, soundid);
                }
            }
        }
        return soundid;

    }

    public static void StopSoundEffect(string soundKey)
    {
        // Resolves the same '_boy' variant as PlaySoundEffect so the recorded id is found; an
        // unknown or never-played key does nothing.
        if (s_boysounds.Contains(soundKey)&&!Singleton<GameManager>.Instance.Isgirl())
        {
            soundKey += "_boy";
        }
        if (s_soundIds.ContainsKey(soundKey))
        {
            StopSoundEffect(s_soundIds[soundKey]);
        }
    }

    public static void StopSoundEffect(int soundId)
    {
        WJSound2D.StopEffect(soundId);
    }

    public static bool IsPlaySoundEffect(string soundKey)
    {
        if (s_boysounds.Contains(soundKey)&&!Singleton<GameManager>.Instance.Isgirl())
        {
            soundKey += "_boy";
        }
        // Stays false for a key that was never played through the tracked path.
        bool isPlay = false;
        if (s_soundIds.ContainsKey(soundKey))
        {
            isPlay = IsPlaySoundEffect(s_soundIds[soundKey]);
        }
        return isPlay;
    }

    public static bool IsPlaySoundEffect(int soundId)
    {
        return WJSound2D.IsPlaying(soundId);
    }

    public static void PauseEffect(int soundId)
    {
        WJSound2D.PauseEffect(soundId);
    }

    public static void PauseEffect(string soundKey)
    {
        if (s_boysounds.Contains(soundKey)&&!Singleton<GameManager>.Instance.Isgirl())
        {
            soundKey += "_boy";
        }
        if (s_soundIds.ContainsKey(soundKey))
        {
            PauseEffect(s_soundIds[soundKey]);
        }
    }

    public static void ResumeEffect(int soundId)
    {
        WJSound2D.ResumeEffect(soundId);
    }

    public static void ResumeEffect(string soundKey)
    {
        if (s_boysounds.Contains(soundKey)&&!Singleton<GameManager>.Instance.Isgirl())
        {
            soundKey += "_boy";
        }
        if (s_soundIds.ContainsKey(soundKey))
        {
            ResumeEffect(s_soundIds[soundKey]);
        }
    }

}
