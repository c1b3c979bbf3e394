/*
 * Builds, on first use, a static table that maps colon-joined keys to playback settings, and
 * offers two ways to read it. Both lookup methods call Dic first. Dic fills the shared msData
 * dictionary only on the first call, guarded by msIsInit, and returns that same dictionary object
 * every time after. Tem joins its arguments with ':' and returns the one entry whose key matches
 * exactly, or null. Lis turns its arguments into whole colon-separated segments and collects every
 * entry whose key begins with them. Every entry is a single SoundTemplate instance created once
 * and shared by all callers, so editing a returned object changes what later lookups see.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

/// <summary>
/// Each instance is one row of the table: a lookup key plus the settings stored for it. Instances
/// are created only inside Dic and all of them live in msData. The fields are public and writable,
/// so any caller holding a row can change it for every other caller.
/// </summary>
public class SoundTemplate
{
    /// <summary>
    /// Full lookup key: a group such as Common, BG, Main, Choose, Medal or P001, then ':' and an
    /// entry id. Dic uses the same text as the msData key, so it must be unique across the whole
    /// table, or the first Dic call throws from Dictionary.Add. An id ending in _boy holds the
    /// alternative voice line for the id without that suffix, and it is reached only through its
    /// own full key. Name may hold several paths joined by ':', so it is not always a single path.
    /// </summary>
    public string key;
    /// <value>
    /// 名称
    /// </value>
    public string Name;
    /// <value>
    /// 延迟播放
    /// </value>
    public float Delay;
    /// <value>
    /// 循环播放
    /// </value>
    public bool IsLoop;
    /// <value>
    /// 音量
    /// </value>
    public float Volume;


    /// <summary>
    /// The single table shared by every caller, keyed by the same string stored in each row's key
    /// field. It starts empty and is filled only during the first Dic call. Lis reads it by
    /// enumeration and Tem by hash lookup. Dic returns this very object, so any Add or Remove a
    /// caller makes on it changes the results of all later Lis and Tem calls.
    /// </summary>
    protected static Dictionary<string, SoundTemplate> msData = new Dictionary<string, SoundTemplate>();
    /// <summary>
    /// Becomes true as soon as Dic starts filling msData, and nothing in this class sets it back to
    /// false, so the entries are built at most once while the static state lives.
    /// </summary>
    protected static bool msIsInit = false;

    /// <summary>
    /// Returns every entry whose key starts with the given segments, matching whole segments only.
    /// Each argument goes through ToString and gets ':' appended. Each stored key also gets a
    /// trailing ':' before StartsWith is tested. So Lis("P001") builds "P001:" and matches
    /// "P001:013:" and "P001:013_boy:". Lis("P00") builds "P00:" and matches nothing, because no
    /// key starts with those exact characters. With no arguments the prefix is empty and every
    /// entry is returned. A null argument throws when ToString is called on it.
    /// </summary>
    public static List<SoundTemplate> Lis(params object[] keys)
    {
        // Ensures the table is built before the scan below. The returned reference is not kept
        // because msData is read directly.
        Dic();
        // The prefix grows by one segment and one separator per argument, so Lis("P001", "013")
        // yields "P001:013:". Numbers pass through ToString as they are, so Lis("P005", 10) yields
        // "P005:10:" and misses the stored "P005:010".
        string prefix = string.Empty;
        foreach (var key in keys)
        {
            prefix += key.ToString() + ":";
        }
        // A new list on every call, so the caller may sort or change it freely. Its elements are
        // the shared table rows themselves, not copies.
        List<SoundTemplate> result = new List<SoundTemplate>();
        // Walks the whole table on every call, so the cost grows with the number of entries. The
        // result follows the dictionary's enumeration order, which the Dictionary type does not
        // promise to match the order the rows were added in.
        foreach (var item in msData)
        {
            // The colon added to the stored key keeps matches on segment boundaries. With prefix
            // "P001:013:", the key "P001:013" becomes "P001:013:" and matches exactly, while
            // "P001:013_boy:" does not start with that prefix and is left out. Without the added
            // colon, a full key could never match a prefix naming all its segments, because the
            // prefix always ends in ':'.
            if ((item.Key + ":").StartsWith(prefix))
            {
                result.Add(item.Value);
            }
        }
        // When nothing matches, the result is an empty list and never null.
        return result;

    }
    /// <summary>
    /// Builds the table on the first call and returns the shared msData on every call. Rows are
    /// added one block at a time, in the order written below. Each block makes a fresh
    /// SoundTemplate whose key field doubles as its dictionary key, so the two can never disagree
    /// after creation unless a caller edits key later.
    /// </summary>
    public static Dictionary<string, SoundTemplate> Dic()
    {

        // Later calls skip straight to the return, so the blocks below run once no matter how
        // often Lis, Tem or Dic are called.
        if (!msIsInit)
        {
            // The flag is set before any row is added. If an Add throws, for example on a key
            // written twice, the flag is already true. Every later call then returns the partly
            // filled table without trying again, holding only the rows added before the failure.
            msIsInit = true;
            
            {
                // Common:button
                // 2d/button
                SoundTemplate item = new SoundTemplate();
                item.key = "Common:button";
                item.Name = @"2d/button";
                // Delay is 0 in every row of this table, so no entry asks for a wait before it
                // plays.
                item.Delay = 0f;
                item.IsLoop = false;
                item.Volume = 1f;
                
                // Dictionary.Add throws on a key already present, so a new block must use a key
                // that no earlier block has used.
                msData.Add(item.key, item);
            }
            {
                // Common:camera
                // 2d/camera
                SoundTemplate item = new SoundTemplate();
                item.key = "Common:camera";
                // Each block follows the same shape: key, Name, Delay, IsLoop, Volume, then Add. A
                // block that leaves a field out keeps that field's default: null for Name, 0 for
                // Delay and Volume, false for IsLoop.
                item.Name = @"2d/camera";
                item.Delay = 0f;
                item.IsLoop = false;
                item.Volume = 1f;
                
                msData.Add(item.key, item);
            }
            {
                // Common:close
                // 2d/close
                SoundTemplate item = new SoundTemplate();
                item.key = "Common:close";
                item.Name = @"2d/close";
                item.Delay = 0f;
                item.IsLoop = false;
                item.Volume = 1f;
                
                msData.Add(item.key, item);
            }
            {
                // Common:popup
                // 2d/popup
                SoundTemplate item = new SoundTemplate();
                item.key = "Common:popup";
                item.Name = @"2d/popup";
                item.Delay = 0f;
                item.IsLoop = false;
                // Stored at 0.6, one of the Common sounds kept below the full volume of 1 that
                // most rows use.
                item.Volume = 0.6f;
                
                msData.Add(item.key, item);
            }
            {
                // Common:aword
                // 2d/Common_aword
                SoundTemplate item = new SoundTemplate();
                // aword and aword_1 are separate keys. Lis("Common", "aword") returns only this
                // row, because "Common:aword_1:" does not start with "Common:aword:".
                item.key = "Common:aword";
                item.Name = @"2d/Common_aword";
                item.Delay = 0f;
                item.IsLoop = false;
                item.Volume = 0.6f;
                
                msData.Add(item.key, item);
            }
            {
                // Common:aword_1
                // 2d/Common_aword_1
                SoundTemplate item = new SoundTemplate();
                item.key = "Common:aword_1";
                item.Name = @"2d/Common_aword_1";
                item.Delay = 0f;
                item.IsLoop = false;
                // Full volume, while Common:aword above sits at 0.6. Each key carries its own
                // volume even where the ids are close.
                item.Volume = 1f;
                
                msData.Add(item.key, item);
            }
            {
                // Common:start
                // 2d/countdown
                SoundTemplate item = new SoundTemplate();
                // The key id says start while the path names a countdown clip. Rows are found only
                // by key and never by their path, so the two texts need not agree.
                item.key = "Common:start";
                item.Name = @"2d/countdown";
                item.Delay = 0f;
                item.IsLoop = false;
                item.Volume = 1f;
                
                msData.Add(item.key, item);
            }
            {
                // Common:failure
                // 2d/Pf_sound028:2d/Pf_sound029
                SoundTemplate item = new SoundTemplate();
                item.key = "Common:failure";
                // Name holds two paths joined by ':' instead of a single path. A reader of Name
                // gets the whole combined string, not one clip path.
                item.Name = @"2d/Pf_sound028:2d/Pf_sound029";
                item.Delay = 0f;
                item.IsLoop = false;
                item.Volume = 1f;
                
                msData.Add(item.key, item);
            }
            {
                // Common:failure_01
                // 2d/P011_007girl_1:2d/P011_007girl_2
                SoundTemplate item = new SoundTemplate();
                // Girl voice pair for a failure line. The matching boy row follows under the same
                // key with _boy appended. The same Name text appears again under P011:007.
                item.key = "Common:failure_01";
                item.Name = @"2d/P011_007girl_1:2d/P011_007girl_2";
                item.Delay = 0f;
                item.IsLoop = false;
                item.Volume = 1f;
                
                msData.Add(item.key, item);
            }
            {
                // Common:failure_01_boy
                // 2d/P011_007boy_1:2d/P011_007boy_2
                SoundTemplate item = new SoundTemplate();
                // The Name text here is identical to the one stored under P011:007_boy, so the two
                // keys play the same paths.
                item.key = "Common:failure_01_boy";
                item.Name = @"2d/P011_007boy_1:2d/P011_007boy_2";
                item.Delay = 0f;
                item.IsLoop = false;
                item.Volume = 1f;
                
                msData.Add(item.key, item);
            }
            {
                // Common:button2
                // 2d/button2
                SoundTemplate item = new SoundTemplate();
                item.key = "Common:button2";
                // The same path is also stored under Medal:003. Each key is its own SoundTemplate,
                // so changing one row's Volume leaves the other as it is.
                item.Name = @"2d/button2";
                item.Delay = 0f;
                item.IsLoop = false;
                item.Volume = 1f;
                
                msData.Add(item.key, item);
            }
            {
                // Common:news
                // 2d/Pf_sound033:2d/Pf_sound034
                SoundTemplate item = new SoundTemplate();
                item.key = "Common:news";
                // Two paths joined by ':', as in Common:failure.
                item.Name = @"2d/Pf_sound033:2d/Pf_sound034";
                item.Delay = 0f;
                item.IsLoop = false;
                item.Volume = 1f;
                
                msData.Add(item.key, item);
            }
            {
                // Common:clock
                // 2d/Common_clock
                SoundTemplate item = new SoundTemplate();
                item.key = "Common:clock";
                item.Name = @"2d/Common_clock";
                item.Delay = 0f;
                item.IsLoop = false;
                item.Volume = 1f;
                
                msData.Add(item.key, item);
            }
            {
                // Common:001
                // 2d/P009_009
                SoundTemplate item = new SoundTemplate();
                // The path P009_009 is stored under four keys: this one, P005:013, P009:009 and
                // P014:015. Each is a separate object with its own settings.
                item.key = "Common:001";
                item.Name = @"2d/P009_009";
                item.Delay = 0f;
                item.IsLoop = false;
                item.Volume = 1f;
                
                msData.Add(item.key, item);
            }
            {
                // Common:002
                // 2d/Common_002
                SoundTemplate item = new SoundTemplate();
                item.key = "Common:002";
                item.Name = @"2d/Common_002";
                item.Delay = 0f;
                item.IsLoop = false;
                item.Volume = 1f;
                
                msData.Add(item.key, item);
            }
            {
                // Common:004
                // 2d/General_touch
                SoundTemplate item = new SoundTemplate();
                // The General_touch path is shared with P004:008 and P013:005.
                item.key = "Common:004";
                item.Name = @"2d/General_touch";
                item.Delay = 0f;
                item.IsLoop = false;
                item.Volume = 1f;
                
                msData.Add(item.key, item);
            }
            {
                // Common:005
                // 2d/footsteps
                SoundTemplate item = new SoundTemplate();
                // Lis("Common") returns this row along with every other Common row, because
                // "Common:005:" starts with "Common:".
                item.key = "Common:005";
                item.Name = @"2d/footsteps";
                item.Delay = 0f;
                item.IsLoop = false;
                item.Volume = 1f;
                
                msData.Add(item.key, item);
            }
            {
                // Common:007
                // 2d/Common_007
                SoundTemplate item = new SoundTemplate();
                item.key = "Common:007";
                item.Name = @"2d/Common_007";
                item.Delay = 0f;
                item.IsLoop = false;
                item.Volume = 1f;
                
                msData.Add(item.key, item);
            }
            {
                // Common:008
                // 2d/Common_008
                SoundTemplate item = new SoundTemplate();
                item.key = "Common:008";
                item.Name = @"2d/Common_008";
                item.Delay = 0f;
                item.IsLoop = false;
                // Stored at 0.6 volume.
                item.Volume = 0.6f;
                
                msData.Add(item.key, item);
            }
            {
                // Common:009
                // 2d/Common_009
                SoundTemplate item = new SoundTemplate();
                item.key = "Common:009";
                item.Name = @"2d/Common_009";
                item.Delay = 0f;
                item.IsLoop = false;
                item.Volume = 1f;
                
                msData.Add(item.key, item);
            }
            {
                // Common:010
                // 2d/Common_011
                SoundTemplate item = new SoundTemplate();
                // The numbers in the key id and the clip name are independent, so a key's id does
                // not tell which clip it plays.
                item.key = "Common:010";
                item.Name = @"2d/Common_011";
                item.Delay = 0f;
                item.IsLoop = false;
                // Stored at 0.6 volume.
                item.Volume = 0.6f;
                
                msData.Add(item.key, item);
            }
            {
                // Common:011
                // 2d/Common_010
                SoundTemplate item = new SoundTemplate();
                item.key = "Common:011";
                item.Name = @"2d/Common_010";
                item.Delay = 0f;
                item.IsLoop = false;
                item.Volume = 1f;
                
                msData.Add(item.key, item);
            }
            {
                // Common:012
                // 2d/Common_012
                SoundTemplate item = new SoundTemplate();
                item.key = "Common:012";
                item.Name = @"2d/Common_012";
                item.Delay = 0f;
                item.IsLoop = false;
                item.Volume = 1f;
                
                msData.Add(item.key, item);
            }
            {
                // Common:013
                // 2d/Common_013
                SoundTemplate item = new SoundTemplate();
                item.key = "Common:013";
                item.Name = @"2d/Common_013";
                item.Delay = 0f;
                item.IsLoop = false;
                item.Volume = 1f;
                
                msData.Add(item.key, item);
            }
            {
                // Common:014
                // 2d/Common_014
                SoundTemplate item = new SoundTemplate();
                item.key = "Common:014";
                item.Name = @"2d/Common_014";
                item.Delay = 0f;
                item.IsLoop = false;
                // Stored at 0.6 volume.
                item.Volume = 0.6f;
                
                msData.Add(item.key, item);
            }
            {
                // Common:015
                // 2d/Common_015_1:2d/Common_015_2:2d/Common_015_3
                SoundTemplate item = new SoundTemplate();
                item.key = "Common:015";
                // Three paths in one Name, separated by ':'.
                item.Name = @"2d/Common_015_1:2d/Common_015_2:2d/Common_015_3";
                item.Delay = 0f;
                item.IsLoop = false;
                item.Volume = 1f;
                
                msData.Add(item.key, item);
            }
            {
                // Common:016
                // 2d/Medal_016
                SoundTemplate item = new SoundTemplate();
                // A Common key whose path begins with Medal_. Grouping by key prefix does not
                // follow the path text.
                item.key = "Common:016";
                item.Name = @"2d/Medal_016";
                item.Delay = 0f;
                item.IsLoop = false;
                item.Volume = 1f;
                
                msData.Add(item.key, item);
            }
            {
                // Common:017
                // 2d/Common_017
                SoundTemplate item = new SoundTemplate();
                item.key = "Common:017";
                item.Name = @"2d/Common_017";
                item.Delay = 0f;
                item.IsLoop = false;
                item.Volume = 1f;
                
                msData.Add(item.key, item);
            }
            {
                // Common:018
                // 2d/Common_018
                SoundTemplate item = new SoundTemplate();
                item.key = "Common:018";
                item.Name = @"2d/Common_018";
                item.Delay = 0f;
                item.IsLoop = false;
                item.Volume = 1f;
                
                msData.Add(item.key, item);
            }
            {
                // Common:019
                // 2d/Common_019
                SoundTemplate item = new SoundTemplate();
                item.key = "Common:019";
                item.Name = @"2d/Common_019";
                item.Delay = 0f;
                item.IsLoop = false;
                item.Volume = 1f;
                
                // Last Common row. Lis("Common") covers every row from Common:button down to here.
                msData.Add(item.key, item);
            }
            {
                // BG:001
                // background/HomepageBGM
                SoundTemplate item = new SoundTemplate();
                // First background music row. BG rows use paths under background/ instead of 2d/.
                item.key = "BG:001";
                item.Name = @"background/HomepageBGM";
                item.Delay = 0f;
                // IsLoop is false here and in every other BG row.
                item.IsLoop = false;
                // 0.6 here, while BG:002 to BG:004 use 0.7 and BG:005 uses 1.
                item.Volume = 0.6f;
                
                msData.Add(item.key, item);
            }
            {
                // BG:002
                // background/TraininghallBGM
                SoundTemplate item = new SoundTemplate();
                item.key = "BG:002";
                item.Name = @"background/TraininghallBGM";
                item.Delay = 0f;
                item.IsLoop = false;
                item.Volume = 0.7f;
                
                msData.Add(item.key, item);
            }
            {
                // BG:003
                // background/FireBGM
                SoundTemplate item = new SoundTemplate();
                item.key = "BG:003";
                item.Name = @"background/FireBGM";
                item.Delay = 0f;
                item.IsLoop = false;
                item.Volume = 0.7f;
                
                msData.Add(item.key, item);
            }
            {
                // BG:004
                // background/GeneralBGM
                SoundTemplate item = new SoundTemplate();
                item.key = "BG:004";
                item.Name = @"background/GeneralBGM";
                item.Delay = 0f;
                item.IsLoop = false;
                item.Volume = 0.7f;
                
                msData.Add(item.key, item);
            }
            {
                // BG:005
                // background/HomepageBGM_1
                SoundTemplate item = new SoundTemplate();
                item.key = "BG:005";
                // HomepageBGM_1 at full volume, while BG:001 plays HomepageBGM at 0.6. The two are
                // separate paths under separate keys.
                item.Name = @"background/HomepageBGM_1";
                item.Delay = 0f;
                item.IsLoop = false;
                item.Volume = 1f;
                
                msData.Add(item.key, item);
            }
            {
                // Main:001
                // 2d/Pf_sound001
                SoundTemplate item = new SoundTemplate();
                // Main rows start here. Lis("Main") returns every row whose key begins with the
                // Main segment, including the p-numbered ids and firestation further down.
                item.key = "Main:001";
                item.Name = @"2d/Pf_sound001";
                item.Delay = 0f;
                item.IsLoop = false;
                item.Volume = 1f;
                
                msData.Add(item.key, item);
            }
            {
                // Main:002
                // 2d/Pf_sound004
                SoundTemplate item = new SoundTemplate();
                item.key = "Main:002";
                item.Name = @"2d/Pf_sound004";
                item.Delay = 0f;
                item.IsLoop = false;
                item.Volume = 1f;
                
                msData.Add(item.key, item);
            }
            {
                // Main:003
                // 2d/Pf_sound005
                SoundTemplate item = new SoundTemplate();
                item.key = "Main:003";
                item.Name = @"2d/Pf_sound005";
                item.Delay = 0f;
                item.IsLoop = false;
                item.Volume = 1f;
                
                msData.Add(item.key, item);
            }
            {
                // Main:004
                // 2d/Pf_sound006
                SoundTemplate item = new SoundTemplate();
                item.key = "Main:004";
                item.Name = @"2d/Pf_sound006";
                item.Delay = 0f;
                item.IsLoop = false;
                item.Volume = 1f;
                
                msData.Add(item.key, item);
            }
            {
                // Main:005
                // 2d/Pf_sound007
                SoundTemplate item = new SoundTemplate();
                item.key = "Main:005";
                item.Name = @"2d/Pf_sound007";
                item.Delay = 0f;
                item.IsLoop = false;
                item.Volume = 1f;
                
                msData.Add(item.key, item);
            }
            {
                // Main:006
                // 2d/Pf_sound040
                SoundTemplate item = new SoundTemplate();
                item.key = "Main:006";
                item.Name = @"2d/Pf_sound040";
                item.Delay = 0f;
                item.IsLoop = false;
                item.Volume = 1f;
                
                msData.Add(item.key, item);
            }
            {
                // Main:007
                // 2d/Pf_girl001
                SoundTemplate item = new SoundTemplate();
                // Girl and boy lines sit in adjacent keys: 007 holds the girl path and 007_boy the
                // boy path. A caller picks the variant by choosing which full key to ask for.
                item.key = "Main:007";
                item.Name = @"2d/Pf_girl001";
                item.Delay = 0f;
                item.IsLoop = false;
                item.Volume = 1f;
                
                msData.Add(item.key, item);
            }
            {
                // Main:007_boy
                // 2d/Pf_boy001
                SoundTemplate item = new SoundTemplate();
                item.key = "Main:007_boy";
                item.Name = @"2d/Pf_boy001";
                item.Delay = 0f;
                item.IsLoop = false;
                item.Volume = 1f;
                
                msData.Add(item.key, item);
            }
            {
                // Main:008
                // 2d/Pf_girl002
                SoundTemplate item = new SoundTemplate();
                // No Main:008_boy row exists, so Tem("Main", "008_boy") returns null.
                item.key = "Main:008";
                item.Name = @"2d/Pf_girl002";
                item.Delay = 0f;
                item.IsLoop = false;
                item.Volume = 1f;
                
                msData.Add(item.key, item);
            }
            {
                // Main:009
                // 2d/V_girl_yeah
                SoundTemplate item = new SoundTemplate();
                // No boy variant exists for Main:009 either. The same girl path is also stored
                // under P001:012, P002:012 and P012:004.
                item.key = "Main:009";
                item.Name = @"2d/V_girl_yeah";
                item.Delay = 0f;
                item.IsLoop = false;
                item.Volume = 1f;
                
                msData.Add(item.key, item);
            }
            {
                // Main:p001
                // 2d/girl_hi
                SoundTemplate item = new SoundTemplate();
                // girl_hi is stored under five Main keys: p001, p002, p007, p010 and firestation.
                // Each is its own object.
                item.key = "Main:p001";
                item.Name = @"2d/girl_hi";
                item.Delay = 0f;
                item.IsLoop = false;
                item.Volume = 1f;
                
                msData.Add(item.key, item);
            }
            {
                // Main:p002
                // 2d/girl_hi
                SoundTemplate item = new SoundTemplate();
                item.key = "Main:p002";
                item.Name = @"2d/girl_hi";
                item.Delay = 0f;
                item.IsLoop = false;
                item.Volume = 1f;
                
                msData.Add(item.key, item);
            }
            {
                // Main:p003
                // 2d/main_help
                SoundTemplate item = new SoundTemplate();
                // main_help is stored under five Main keys: p003, p004, p005, p009 and p014.
                item.key = "Main:p003";
                item.Name = @"2d/main_help";
                item.Delay = 0f;
                item.IsLoop = false;
                item.Volume = 1f;
                
                msData.Add(item.key, item);
            }
            {
                // Main:p004
                // 2d/main_help
                SoundTemplate item = new SoundTemplate();
                item.key = "Main:p004";
                item.Name = @"2d/main_help";
                item.Delay = 0f;
                item.IsLoop = false;
                item.Volume = 1f;
                
                msData.Add(item.key, item);
            }
            {
                // Main:p005
                // 2d/main_help
                SoundTemplate item = new SoundTemplate();
                item.key = "Main:p005";
                item.Name = @"2d/main_help";
                item.Delay = 0f;
                item.IsLoop = false;
                item.Volume = 1f;
                
                msData.Add(item.key, item);
            }
            {
                // Main:p007
                // 2d/girl_hi
                SoundTemplate item = new SoundTemplate();
                item.key = "Main:p007";
                item.Name = @"2d/girl_hi";
                item.Delay = 0f;
                item.IsLoop = false;
                item.Volume = 1f;
                
                msData.Add(item.key, item);
            }
            {
                // Main:p009
                // 2d/main_help
                SoundTemplate item = new SoundTemplate();
                // Ids skip numbers such as p006 and p008, so Tem("Main", "p008") returns null.
                item.key = "Main:p009";
                item.Name = @"2d/main_help";
                item.Delay = 0f;
                item.IsLoop = false;
                item.Volume = 1f;
                
                msData.Add(item.key, item);
            }
            {
                // Main:p010
                // 2d/girl_hi
                SoundTemplate item = new SoundTemplate();
                item.key = "Main:p010";
                item.Name = @"2d/girl_hi";
                item.Delay = 0f;
                item.IsLoop = false;
                item.Volume = 1f;
                
                msData.Add(item.key, item);
            }
            {
                // Main:firestation
                // 2d/girl_hi
                SoundTemplate item = new SoundTemplate();
                // A word id rather than a number. Lis("Main") still returns it, because matching
                // uses only the leading "Main:" segment.
                item.key = "Main:firestation";
                item.Name = @"2d/girl_hi";
                item.Delay = 0f;
                item.IsLoop = false;
                item.Volume = 1f;
                
                msData.Add(item.key, item);
            }
            {
                // Main:p014
                // 2d/main_help
                SoundTemplate item = new SoundTemplate();
                item.key = "Main:p014";
                item.Name = @"2d/main_help";
                item.Delay = 0f;
                item.IsLoop = false;
                item.Volume = 1f;
                
                msData.Add(item.key, item);
            }
            {
                // Choose:001
                // 2d/Pf_sound002
                SoundTemplate item = new SoundTemplate();
                // Choose:001 and Choose:002 share the same path.
                item.key = "Choose:001";
                item.Name = @"2d/Pf_sound002";
                item.Delay = 0f;
                item.IsLoop = false;
                item.Volume = 1f;
                
                msData.Add(item.key, item);
            }
            {
                // Choose:002
                // 2d/Pf_sound002
                SoundTemplate item = new SoundTemplate();
                item.key = "Choose:002";
                // Same path as Choose:001 with identical settings, yet stored as a separate row.
                item.Name = @"2d/Pf_sound002";
                item.Delay = 0f;
                item.IsLoop = false;
                item.Volume = 1f;
                
                msData.Add(item.key, item);
            }
            {
                // Choose:003
                // 2d/Pf_sound003
                SoundTemplate item = new SoundTemplate();
                item.key = "Choose:003";
                item.Name = @"2d/Pf_sound003";
                item.Delay = 0f;
                item.IsLoop = false;
                item.Volume = 1f;
                
                msData.Add(item.key, item);
            }
            {
                // Medal:001
                // 2d/Pf_sound037:2d/Pf_sound038:2d/Pf_sound039
                SoundTemplate item = new SoundTemplate();
                item.key = "Medal:001";
                // Three paths joined by ':'.
                item.Name = @"2d/Pf_sound037:2d/Pf_sound038:2d/Pf_sound039";
                item.Delay = 0f;
                item.IsLoop = false;
                item.Volume = 1f;
                
                msData.Add(item.key, item);
            }
            {
                // Medal:002
                // 2d/Medal_002
                SoundTemplate item = new SoundTemplate();
                item.key = "Medal:002";
                item.Name = @"2d/Medal_002";
                item.Delay = 0f;
                item.IsLoop = false;
                item.Volume = 1f;
                
                msData.Add(item.key, item);
            }
            {
                // Medal:003
                // 2d/button2
                SoundTemplate item = new SoundTemplate();
                item.key = "Medal:003";
                // The same button2 path used by Common:button2.
                item.Name = @"2d/button2";
                item.Delay = 0f;
                item.IsLoop = false;
                item.Volume = 1f;
                
                msData.Add(item.key, item);
            }
            {
                // Medal:004
                // 2d/Medal_004
                SoundTemplate item = new SoundTemplate();
                item.key = "Medal:004";
                item.Name = @"2d/Medal_004";
                item.Delay = 0f;
                item.IsLoop = false;
                item.Volume = 1f;
                
                msData.Add(item.key, item);
            }
            {
                // Medal:005
                // 2d/Medal_005
                SoundTemplate item = new SoundTemplate();
                item.key = "Medal:005";
                item.Name = @"2d/Medal_005";
                item.Delay = 0f;
                item.IsLoop = false;
                item.Volume = 1f;
                
                msData.Add(item.key, item);
            }
            {
                // Medal:006
                // 2d/P013_006girl_1:2d/P013_006girl_2:2d/girl_hi
                SoundTemplate item = new SoundTemplate();
                item.key = "Medal:006";
                // Three paths. The first two match the girl pair under P001:007_01, P002:007_01
                // and P013:006. The third is the girl_hi clip also used by the Main rows.
                item.Name = @"2d/P013_006girl_1:2d/P013_006girl_2:2d/girl_hi";
                item.Delay = 0f;
                item.IsLoop = false;
                item.Volume = 1f;
                
                msData.Add(item.key, item);
            }
            {
                // Medal:006_boy
                // 2d/P013_006boy_1:2d/P013_006boy_2:2d/boy_hi
                SoundTemplate item = new SoundTemplate();
                item.key = "Medal:006_boy";
                // The boy counterpart ends with boy_hi where the girl row ends with girl_hi.
                item.Name = @"2d/P013_006boy_1:2d/P013_006boy_2:2d/boy_hi";
                item.Delay = 0f;
                item.IsLoop = false;
                item.Volume = 1f;
                
                msData.Add(item.key, item);
            }
            {
                // P001:013
                // 2d/Pf_girl014
                SoundTemplate item = new SoundTemplate();
                // Scene rows for P001 start here. In each scene, a voice line usually comes as a
                // girl key plus a _boy key.
                item.key = "P001:013";
                item.Name = @"2d/Pf_girl014";
                item.Delay = 0f;
                item.IsLoop = false;
                item.Volume = 1f;
                
                msData.Add(item.key, item);
            }
            {
                // P001:013_boy
                // 2d/Pf_boy014
                SoundTemplate item = new SoundTemplate();
                item.key = "P001:013_boy";
                item.Name = @"2d/Pf_boy014";
                item.Delay = 0f;
                item.IsLoop = false;
                item.Volume = 1f;
                
                msData.Add(item.key, item);
            }
            {
                // P001:014
                // 2d/Pf_talk001
                SoundTemplate item = new SoundTemplate();
                // Stored at 0.7, lower than the other P001 voice lines.
                item.key = "P001:014";
                item.Name = @"2d/Pf_talk001";
                item.Delay = 0f;
                item.IsLoop = false;
                item.Volume = 0.7f;
                
                msData.Add(item.key, item);
            }
            {
                // P001:015
                // 2d/Pf_girl017
                SoundTemplate item = new SoundTemplate();
                // The girl path here is also stored under P002:015.
                item.key = "P001:015";
                item.Name = @"2d/Pf_girl017";
                item.Delay = 0f;
                item.IsLoop = false;
                item.Volume = 1f;
                
                msData.Add(item.key, item);
            }
            {
                // P001:015_boy
                // 2d/Pf_boy017
                SoundTemplate item = new SoundTemplate();
                item.key = "P001:015_boy";
                item.Name = @"2d/Pf_boy017";
                item.Delay = 0f;
                item.IsLoop = false;
                item.Volume = 1f;
                
                msData.Add(item.key, item);
            }
            {
                // P001:016
                // 2d/Pf_talk002
                SoundTemplate item = new SoundTemplate();
                item.key = "P001:016";
                item.Name = @"2d/Pf_talk002";
                item.Delay = 0f;
                item.IsLoop = false;
                item.Volume = 1f;
                
                msData.Add(item.key, item);
            }
            {
                // P001:017
                // 2d/Pf_girl015
                SoundTemplate item = new SoundTemplate();
                item.key = "P001:017";
                item.Name = @"2d/Pf_girl015";
                item.Delay = 0f;
                item.IsLoop = false;
                item.Volume = 1f;
                
                msData.Add(item.key, item);
            }
            {
                // P001:017_boy
                // 2d/Pf_boy015
                SoundTemplate item = new SoundTemplate();
                item.key = "P001:017_boy";
                item.Name = @"2d/Pf_boy015";
                item.Delay = 0f;
                item.IsLoop = false;
                item.Volume = 1f;
                
                msData.Add(item.key, item);
            }
            {
                // P001:018
                // 2d/Pf_talk003
                SoundTemplate item = new SoundTemplate();
                item.key = "P001:018";
                item.Name = @"2d/Pf_talk003";
                item.Delay = 0f;
                item.IsLoop = false;
                item.Volume = 1f;
                
                msData.Add(item.key, item);
            }
            {
                // P001:002
                // 2d/general_movein
                SoundTemplate item = new SoundTemplate();
                // Insertion order is not numeric: ids 013 to 018 are added before 002. Lis returns
                // rows in the dictionary's enumeration order, not sorted by id.
                item.key = "P001:002";
                // general_movein is stored under ten keys across scenes: P001:002, P002:002,
                // P003:002, P004:003, P004:007, P007:005, P009:007, P010:002, P010:007 and
                // P014:002.
                item.Name = @"2d/general_movein";
                item.Delay = 0f;
                item.IsLoop = false;
                item.Volume = 1f;
                
                msData.Add(item.key, item);
            }
            {
                // P001:003
                // 2d/Pf_girl003
                SoundTemplate item = new SoundTemplate();
                item.key = "P001:003";
                item.Name = @"2d/Pf_girl003";
                item.Delay = 0f;
                item.IsLoop = false;
                item.Volume = 1f;
                
                msData.Add(item.key, item);
            }
            {
                // P001:003_boy
                // 2d/Pf_boy003
                SoundTemplate item = new SoundTemplate();
                item.key = "P001:003_boy";
                item.Name = @"2d/Pf_boy003";
                item.Delay = 0f;
                item.IsLoop = false;
                item.Volume = 1f;
                
                msData.Add(item.key, item);
            }
            {
                // P001:004
                // 2d/P001_004
                SoundTemplate item = new SoundTemplate();
                item.key = "P001:004";
                item.Name = @"2d/P001_004";
                item.Delay = 0f;
                // The first row in the table with IsLoop true.
                item.IsLoop = true;
                // Looping at 0.6 volume.
                item.Volume = 0.6f;
                
                msData.Add(item.key, item);
            }
            {
                // P001:005
                // 2d/P001_005
                SoundTemplate item = new SoundTemplate();
                item.key = "P001:005";
                item.Name = @"2d/P001_005";
                item.Delay = 0f;
                item.IsLoop = false;
                item.Volume = 0.6f;
                
                msData.Add(item.key, item);
            }
            {
                // P001:006
                // 2d/P001_006_1:2d/P001_006_2:2d/P001_006_3
                SoundTemplate item = new SoundTemplate();
                item.key = "P001:006";
                // Three paths joined by ':', at 0.6 volume.
                item.Name = @"2d/P001_006_1:2d/P001_006_2:2d/P001_006_3";
                item.Delay = 0f;
                item.IsLoop = false;
                item.Volume = 0.6f;
                
                msData.Add(item.key, item);
            }
            {
                // P001:007
                // 2d/P003_011
                SoundTemplate item = new SoundTemplate();
                item.key = "P001:007";
                // The path P003_011 is shared with P002:007 and P003:011.
                item.Name = @"2d/P003_011";
                item.Delay = 0f;
                item.IsLoop = false;
                item.Volume = 1f;
                
                msData.Add(item.key, item);
            }
            {
                // P001:007_01
                // 2d/P013_006girl_1:2d/P013_006girl_2
                SoundTemplate item = new SoundTemplate();
                // Lis("P001", "007") returns only P001:007, because "P001:007_01:" does not start
                // with "P001:007:". The _01 rows need their own full keys or a wider prefix such
                // as Lis("P001").
                item.key = "P001:007_01";
                item.Name = @"2d/P013_006girl_1:2d/P013_006girl_2";
                item.Delay = 0f;
                item.IsLoop = false;
                item.Volume = 1f;
                
                msData.Add(item.key, item);
            }
            {
                // P001:007_01_boy
                // 2d/P013_006boy_1:2d/P013_006boy_2
                SoundTemplate item = new SoundTemplate();
                // Boy counterpart of P001:007_01, reached as Tem("P001", "007_01_boy").
                item.key = "P001:007_01_boy";
                item.Name = @"2d/P013_006boy_1:2d/P013_006boy_2";
                item.Delay = 0f;
                item.IsLoop = false;
                item.Volume = 1f;
                
                msData.Add(item.key, item);
            }
            {
                // P001:008
                // 2d/Pf_girl004
                SoundTemplate item = new SoundTemplate();
                item.key = "P001:008";
                item.Name = @"2d/Pf_girl004";
                item.Delay = 0f;
                item.IsLoop = false;
                item.Volume = 1f;
                
                msData.Add(item.key, item);
            }
            {
                // P001:008_boy
                // 2d/Pf_boy004
                SoundTemplate item = new SoundTemplate();
                item.key = "P001:008_boy";
                item.Name = @"2d/Pf_boy004";
                item.Delay = 0f;
                item.IsLoop = false;
                item.Volume = 1f;
                
                msData.Add(item.key, item);
            }
            {
                // P001:009
                // 2d/P001_009
                SoundTemplate item = new SoundTemplate();
                item.key = "P001:009";
                item.Name = @"2d/P001_009";
                item.Delay = 0f;
                item.IsLoop = false;
                item.Volume = 1f;
                
                msData.Add(item.key, item);
            }
            {
                // P001:010
                // 2d/P001_010
                SoundTemplate item = new SoundTemplate();
                item.key = "P001:010";
                item.Name = @"2d/P001_010";
                item.Delay = 0f;
                item.IsLoop = false;
                item.Volume = 1f;
                
                msData.Add(item.key, item);
            }
            {
                // P001:012
                // 2d/V_girl_yeah
                SoundTemplate item = new SoundTemplate();
                // Girl cheer line. The boy cheer follows as P001:012_boy, so the pair is chosen by
                // key suffix.
                item.key = "P001:012";
                item.Name = @"2d/V_girl_yeah";
                item.Delay = 0f;
                item.IsLoop = false;
                item.Volume = 1f;
                
                msData.Add(item.key, item);
            }
            {
                // P001:012_boy
                // 2d/V_boy_yeah
                SoundTemplate item = new SoundTemplate();
                item.key = "P001:012_boy";
                item.Name = @"2d/V_boy_yeah";
                item.Delay = 0f;
                item.IsLoop = false;
                item.Volume = 1f;
                
                msData.Add(item.key, item);
            }
            {
                // P001:011
                // 2d/Pf_talk004
                SoundTemplate item = new SoundTemplate();
                // Pf_talk004 is shared with P002:011 and P014:010.
                item.key = "P001:011";
                item.Name = @"2d/Pf_talk004";
                item.Delay = 0f;
                item.IsLoop = false;
                item.Volume = 1f;
                
                msData.Add(item.key, item);
            }
            {
                // P002:013
                // 2d/Pf_girl016
                SoundTemplate item = new SoundTemplate();
                // Scene rows for P002 start here, following the same girl/boy pattern as P001.
                item.key = "P002:013";
                item.Name = @"2d/Pf_girl016";
                item.Delay = 0f;
                item.IsLoop = false;
                item.Volume = 1f;
                
                msData.Add(item.key, item);
            }
            {
                // P002:013_boy
                // 2d/Pf_boy016
                SoundTemplate item = new SoundTemplate();
                item.key = "P002:013_boy";
                item.Name = @"2d/Pf_boy016";
                item.Delay = 0f;
                item.IsLoop = false;
                item.Volume = 1f;
                
                msData.Add(item.key, item);
            }
            {
                // P002:014
                // 2d/Pf_talk005
                SoundTemplate item = new SoundTemplate();
                // Stored at 0.7. P014:017 uses the same path at full volume, since volume belongs
                // to the key and not to the path.
                item.key = "P002:014";
                item.Name = @"2d/Pf_talk005";
                item.Delay = 0f;
                item.IsLoop = false;
                item.Volume = 0.7f;
                
                msData.Add(item.key, item);
            }
            {
                // P002:015
                // 2d/Pf_girl017
                SoundTemplate item = new SoundTemplate();
                // Same girl path as P001:015.
                item.key = "P002:015";
                item.Name = @"2d/Pf_girl017";
                item.Delay = 0f;
                item.IsLoop = false;
                item.Volume = 1f;
                
                msData.Add(item.key, item);
            }
            {
                // P002:015_boy
                // 2d/boy017
                SoundTemplate item = new SoundTemplate();
                item.key = "P002:015_boy";
                item.Name = @"2d/boy017";
                item.Delay = 0f;
                item.IsLoop = false;
                item.Volume = 1f;
                
                msData.Add(item.key, item);
            }
            {
                // P002:016
                // 2d/Pf_talk006
                SoundTemplate item = new SoundTemplate();
                item.key = "P002:016";
                item.Name = @"2d/Pf_talk006";
                item.Delay = 0f;
                item.IsLoop = false;
                item.Volume = 1f;
                
                msData.Add(item.key, item);
            }
            {
                // P002:017
                // 2d/Pf_girl018
                SoundTemplate item = new SoundTemplate();
                item.key = "P002:017";
                item.Name = @"2d/Pf_girl018";
                item.Delay = 0f;
                item.IsLoop = false;
                item.Volume = 1f;
                
                msData.Add(item.key, item);
            }
            {
                // P002:017_boy
                // 2d/Pf_boy018
                SoundTemplate item = new SoundTemplate();
                item.key = "P002:017_boy";
                item.Name = @"2d/Pf_boy018";
                item.Delay = 0f;
                item.IsLoop = false;
                item.Volume = 1f;
                
                msData.Add(item.key, item);
            }
            {
                // P002:018
                // 2d/Pf_talk007
                SoundTemplate item = new SoundTemplate();
                item.key = "P002:018";
                item.Name = @"2d/Pf_talk007";
                item.Delay = 0f;
                item.IsLoop = false;
                item.Volume = 1f;
                
                msData.Add(item.key, item);
            }
            {
                // P002:002
                // 2d/general_movein
                SoundTemplate item = new SoundTemplate();
                // As in P001, id 002 is added after the higher ids.
                item.key = "P002:002";
                item.Name = @"2d/general_movein";
                item.Delay = 0f;
                item.IsLoop = false;
                item.Volume = 1f;
                
                msData.Add(item.key, item);
            }
            {
                // P002:003
                // 2d/Pf_girl005
                SoundTemplate item = new SoundTemplate();
                item.key = "P002:003";
                item.Name = @"2d/Pf_girl005";
                item.Delay = 0f;
                item.IsLoop = false;
                item.Volume = 1f;
                
                msData.Add(item.key, item);
            }
            {
                // P002:003_boy
                // 2d/Pf_boy005
                SoundTemplate item = new SoundTemplate();
                item.key = "P002:003_boy";
                item.Name = @"2d/Pf_boy005";
                item.Delay = 0f;
                item.IsLoop = false;
                item.Volume = 1f;
                
                msData.Add(item.key, item);
            }
            {
                // P002:004
                // 2d/P002_004
                SoundTemplate item = new SoundTemplate();
                item.key = "P002:004";
                item.Name = @"2d/P002_004";
                item.Delay = 0f;
                // Loops at 0.4, the lowest volume used in the table.
                item.IsLoop = true;
                item.Volume = 0.4f;
                
                msData.Add(item.key, item);
            }
            {
                // P002:005
                // 2d/P002_005
                SoundTemplate item = new SoundTemplate();
                item.key = "P002:005";
                item.Name = @"2d/P002_005";
                item.Delay = 0f;
                // P002:005 also loops at 0.4.
                item.IsLoop = true;
                item.Volume = 0.4f;
                
                msData.Add(item.key, item);
            }
            {
                // P002:006
                // 2d/P002_006_1:2d/P002_006_2:2d/P002_006_3
                SoundTemplate item = new SoundTemplate();
                item.key = "P002:006";
                // Three paths at 0.4 volume.
                item.Name = @"2d/P002_006_1:2d/P002_006_2:2d/P002_006_3";
                item.Delay = 0f;
                item.IsLoop = false;
                item.Volume = 0.4f;
                
                msData.Add(item.key, item);
            }
            {
                // P002:007
                // 2d/P003_011
                SoundTemplate item = new SoundTemplate();
                // Same path as P001:007 and P003:011.
                item.key = "P002:007";
                item.Name = @"2d/P003_011";
                item.Delay = 0f;
                item.IsLoop = false;
                item.Volume = 1f;
                
                msData.Add(item.key, item);
            }
            {
                // P002:007_01
                // 2d/P013_006girl_1:2d/P013_006girl_2
                SoundTemplate item = new SoundTemplate();
                // Same girl pair as P001:007_01 and P013:006.
                item.key = "P002:007_01";
                item.Name = @"2d/P013_006girl_1:2d/P013_006girl_2";
                item.Delay = 0f;
                item.IsLoop = false;
                item.Volume = 1f;
                
                msData.Add(item.key, item);
            }
            {
                // P002:007_01_boy
                // 2d/P013_006boy_1:2d/P013_006boy_2
                SoundTemplate item = new SoundTemplate();
                item.key = "P002:007_01_boy";
                item.Name = @"2d/P013_006boy_1:2d/P013_006boy_2";
                item.Delay = 0f;
                item.IsLoop = false;
                item.Volume = 1f;
                
                msData.Add(item.key, item);
            }
            {
                // P002:008
                // 2d/Pf_girl006
                SoundTemplate item = new SoundTemplate();
                item.key = "P002:008";
                item.Name = @"2d/Pf_girl006";
                item.Delay = 0f;
                item.IsLoop = false;
                item.Volume = 1f;
                
                msData.Add(item.key, item);
            }
            {
                // P002:008_boy
                // 2d/Pf_boy006
                SoundTemplate item = new SoundTemplate();
                item.key = "P002:008_boy";
                item.Name = @"2d/Pf_boy006";
                item.Delay = 0f;
                item.IsLoop = false;
                item.Volume = 1f;
                
                msData.Add(item.key, item);
            }
            {
                // P002:009
                // 2d/P002_009
                SoundTemplate item = new SoundTemplate();
                item.key = "P002:009";
                item.Name = @"2d/P002_009";
                item.Delay = 0f;
                item.IsLoop = false;
                item.Volume = 1f;
                
                msData.Add(item.key, item);
            }
            {
                // P002:010
                // 2d/P002_010
                SoundTemplate item = new SoundTemplate();
                item.key = "P002:010";
                item.Name = @"2d/P002_010";
                item.Delay = 0f;
                item.IsLoop = false;
                // Stored at 0.6 volume.
                item.Volume = 0.6f;
                
                msData.Add(item.key, item);
            }
            {
                // P002:012
                // 2d/V_girl_yeah
                SoundTemplate item = new SoundTemplate();
                // Girl cheer, paired with P002:012_boy below.
                item.key = "P002:012";
                item.Name = @"2d/V_girl_yeah";
                item.Delay = 0f;
                item.IsLoop = false;
                item.Volume = 1f;
                
                msData.Add(item.key, item);
            }
            {
                // P002:012_boy
                // 2d/V_boy_yeah
                SoundTemplate item = new SoundTemplate();
                item.key = "P002:012_boy";
                item.Name = @"2d/V_boy_yeah";
                item.Delay = 0f;
                item.IsLoop = false;
                item.Volume = 1f;
                
                msData.Add(item.key, item);
            }
            {
                // P002:011
                // 2d/Pf_talk004
                SoundTemplate item = new SoundTemplate();
                // Same Pf_talk004 path as P001:011.
                item.key = "P002:011";
                item.Name = @"2d/Pf_talk004";
                item.Delay = 0f;
                item.IsLoop = false;
                item.Volume = 1f;
                
                msData.Add(item.key, item);
            }
            {
                // P003:016
                // 2d/Pf_talk008
                SoundTemplate item = new SoundTemplate();
                // Scene rows for P003 start here, beginning at id 016.
                item.key = "P003:016";
                item.Name = @"2d/Pf_talk008";
                item.Delay = 0f;
                item.IsLoop = false;
                item.Volume = 1f;
                
                msData.Add(item.key, item);
            }
            {
                // P003:017
                // 2d/Pf_talk009
                SoundTemplate item = new SoundTemplate();
                item.key = "P003:017";
                item.Name = @"2d/Pf_talk009";
                item.Delay = 0f;
                item.IsLoop = false;
                item.Volume = 1f;
                
                msData.Add(item.key, item);
            }
            {
                // P003:018
                // 2d/Pf_girl019
                SoundTemplate item = new SoundTemplate();
                // Girl line, paired with P003:018_boy.
                item.key = "P003:018";
                item.Name = @"2d/Pf_girl019";
                item.Delay = 0f;
                item.IsLoop = false;
                item.Volume = 1f;
                
                msData.Add(item.key, item);
            }
            {
                // P003:018_boy
                // 2d/Pf_boy019
                SoundTemplate item = new SoundTemplate();
                item.key = "P003:018_boy";
                item.Name = @"2d/Pf_boy019";
                item.Delay = 0f;
                item.IsLoop = false;
                item.Volume = 1f;
                
                msData.Add(item.key, item);
            }
            {
                // P003:019
                // 2d/Pf_talk010
                SoundTemplate item = new SoundTemplate();
                item.key = "P003:019";
                item.Name = @"2d/Pf_talk010";
                item.Delay = 0f;
                item.IsLoop = false;
                item.Volume = 1f;
                
                msData.Add(item.key, item);
            }
            {
                // P003:020
                // 2d/Pf_girl020
                SoundTemplate item = new SoundTemplate();
                item.key = "P003:020";
                item.Name = @"2d/Pf_girl020";
                item.Delay = 0f;
                item.IsLoop = false;
                item.Volume = 1f;
                
                msData.Add(item.key, item);
            }
            {
                // P003:020_boy
                // 2d/Pf_boy020
                SoundTemplate item = new SoundTemplate();
                item.key = "P003:020_boy";
                item.Name = @"2d/Pf_boy020";
                item.Delay = 0f;
                item.IsLoop = false;
                item.Volume = 1f;
                
                msData.Add(item.key, item);
            }
            {
                // P003:021
                // 2d/Pf_talk011
                SoundTemplate item = new SoundTemplate();
                item.key = "P003:021";
                item.Name = @"2d/Pf_talk011";
                item.Delay = 0f;
                item.IsLoop = false;
                item.Volume = 1f;
                
                msData.Add(item.key, item);
            }
            {
                // P003:002
                // 2d/general_movein
                SoundTemplate item = new SoundTemplate();
                // Id 002 again follows the higher ids in insertion order.
                item.key = "P003:002";
                item.Name = @"2d/general_movein";
                item.Delay = 0f;
                item.IsLoop = false;
                item.Volume = 1f;
                
                msData.Add(item.key, item);
            }
            {
                // P003:003
                // 2d/P003_003
                SoundTemplate item = new SoundTemplate();
                item.key = "P003:003";
                item.Name = @"2d/P003_003";
                item.Delay = 0f;
                item.IsLoop = false;
                item.Volume = 1f;
                
                msData.Add(item.key, item);
            }
            {
                // P003:004
                // 2d/P003_004
                SoundTemplate item = new SoundTemplate();
                // The path P003_004 is also used by P004:004.
                item.key = "P003:004";
                item.Name = @"2d/P003_004";
                item.Delay = 0f;
                item.IsLoop = false;
                item.Volume = 1f;
                
                msData.Add(item.key, item);
            }
            {
                // P003:005
                // 2d/P003_005
                SoundTemplate item = new SoundTemplate();
                item.key = "P003:005";
                item.Name = @"2d/P003_005";
                item.Delay = 0f;
                item.IsLoop = false;
                item.Volume = 1f;
                
                msData.Add(item.key, item);
            }
            {
                // P003:006
                // 2d/P003_006_1:2d/P003_006_2:2d/P003_006_3
                SoundTemplate item = new SoundTemplate();
                item.key = "P003:006";
                // Three paths at 0.6 volume.
                item.Name = @"2d/P003_006_1:2d/P003_006_2:2d/P003_006_3";
                item.Delay = 0f;
                item.IsLoop = false;
                item.Volume = 0.6f;
                
                msData.Add(item.key, item);
            }
            {
                // P003:007
                // 2d/Pf_girl007
                SoundTemplate item = new SoundTemplate();
                // Girl line, paired with P003:007_boy.
                item.key = "P003:007";
                item.Name = @"2d/Pf_girl007";
                item.Delay = 0f;
                item.IsLoop = false;
                item.Volume = 1f;
                
                msData.Add(item.key, item);
            }
            {
                // P003:007_boy
                // 2d/Pf_boy007
                SoundTemplate item = new SoundTemplate();
                item.key = "P003:007_boy";
                item.Name = @"2d/Pf_boy007";
                item.Delay = 0f;
                item.IsLoop = false;
                item.Volume = 1f;
                
                msData.Add(item.key, item);
            }
            {
                // P003:008
                // 2d/P003_008
                SoundTemplate item = new SoundTemplate();
                item.key = "P003:008";
                item.Name = @"2d/P003_008";
                item.Delay = 0f;
                item.IsLoop = false;
                item.Volume = 1f;
                
                msData.Add(item.key, item);
            }
            {
                // P003:009
                // 2d/P003_009_1
                SoundTemplate item = new SoundTemplate();
                item.key = "P003:009";
                item.Name = @"2d/P003_009_1";
                item.Delay = 0f;
                // Loops at full volume.
                item.IsLoop = true;
                item.Volume = 1f;
                
                msData.Add(item.key, item);
            }
            {
                // P003:010
                // 2d/P003_009
                SoundTemplate item = new SoundTemplate();
                item.key = "P003:010";
                // The path ends in P003_009, while P003:009 above plays P003_009_1. The key id and
                // the path name are independent.
                item.Name = @"2d/P003_009";
                item.Delay = 0f;
                item.IsLoop = false;
                item.Volume = 1f;
                
                msData.Add(item.key, item);
            }
            {
                // P003:011
                // 2d/P003_011
                SoundTemplate item = new SoundTemplate();
                item.key = "P003:011";
                // Same path as P001:007 and P002:007.
                item.Name = @"2d/P003_011";
                item.Delay = 0f;
                item.IsLoop = false;
                item.Volume = 1f;
                
                msData.Add(item.key, item);
            }
            {
                // P003:011_01
                // 2d/P003_011_1
                SoundTemplate item = new SoundTemplate();
                // Separate from P003:011. Lis("P003", "011") returns only P003:011, because
                // "P003:011_01:" does not start with "P003:011:".
                item.key = "P003:011_01";
                item.Name = @"2d/P003_011_1";
                item.Delay = 0f;
                item.IsLoop = false;
                item.Volume = 1f;
                
                msData.Add(item.key, item);
            }
            {
                // P003:012
                // 2d/P003_012
                SoundTemplate item = new SoundTemplate();
                item.key = "P003:012";
                item.Name = @"2d/P003_012";
                item.Delay = 0f;
                item.IsLoop = false;
                item.Volume = 1f;
                
                msData.Add(item.key, item);
            }
            {
                // P003:013
                // 2d/Pf_talk012
                SoundTemplate item = new SoundTemplate();
                item.key = "P003:013";
                item.Name = @"2d/Pf_talk012";
                item.Delay = 0f;
                item.IsLoop = false;
                item.Volume = 1f;
                
                msData.Add(item.key, item);
            }
            {
                // P003:014
                // 2d/Pf_girl021
                SoundTemplate item = new SoundTemplate();
                // Girl line, paired with P003:014_boy.
                item.key = "P003:014";
                item.Name = @"2d/Pf_girl021";
                item.Delay = 0f;
                item.IsLoop = false;
                item.Volume = 1f;
                
                msData.Add(item.key, item);
            }
            {
                // P003:014_boy
                // 2d/Pf_boy21
                SoundTemplate item = new SoundTemplate();
                item.key = "P003:014_boy";
                item.Name = @"2d/Pf_boy21";
                item.Delay = 0f;
                item.IsLoop = false;
                item.Volume = 1f;
                
                msData.Add(item.key, item);
            }
            {
                // P004:017
                // 2d/P004_017
                SoundTemplate item = new SoundTemplate();
                // Scene rows for P004 start here. The path P004_017 is also stored under P004:023.
                item.key = "P004:017";
                item.Name = @"2d/P004_017";
                item.Delay = 0f;
                item.IsLoop = false;
                item.Volume = 1f;
                
                msData.Add(item.key, item);
            }
            {
                // P004:018
                // 2d/Pf_talk014
                SoundTemplate item = new SoundTemplate();
                item.key = "P004:018";
                item.Name = @"2d/Pf_talk014";
                item.Delay = 0f;
                item.IsLoop = false;
                item.Volume = 1f;
                
                msData.Add(item.key, item);
            }
            {
                // P004:019
                // 2d/Pf_talk015
                SoundTemplate item = new SoundTemplate();
                item.key = "P004:019";
                item.Name = @"2d/Pf_talk015";
                item.Delay = 0f;
                item.IsLoop = false;
                item.Volume = 1f;
                
                msData.Add(item.key, item);
            }
            {
                // P004:020
                // 2d/Pf_girl022
                SoundTemplate item = new SoundTemplate();
                // Girl line, paired with P004:020_boy.
                item.key = "P004:020";
                item.Name = @"2d/Pf_girl022";
                item.Delay = 0f;
                item.IsLoop = false;
                item.Volume = 1f;
                
                msData.Add(item.key, item);
            }
            {
                // P004:020_boy
                // 2d/Pf_boy022
                SoundTemplate item = new SoundTemplate();
                item.key = "P004:020_boy";
                item.Name = @"2d/Pf_boy022";
                item.Delay = 0f;
                item.IsLoop = false;
                item.Volume = 1f;
                
                msData.Add(item.key, item);
            }
            {
                // P004:021
                // 2d/Pf_talk016
                SoundTemplate item = new SoundTemplate();
                item.key = "P004:021";
                item.Name = @"2d/Pf_talk016";
                item.Delay = 0f;
                item.IsLoop = false;
                item.Volume = 1f;
                
                msData.Add(item.key, item);
            }
            {
                // P004:022
                // 2d/Pf_girl023
                SoundTemplate item = new SoundTemplate();
                // Girl line, paired with P004:022_boy.
                item.key = "P004:022";
                item.Name = @"2d/Pf_girl023";
                item.Delay = 0f;
                item.IsLoop = false;
                item.Volume = 1f;
                
                msData.Add(item.key, item);
            }
            {
                // P004:022_boy
                // 2d/Pf_boy023
                SoundTemplate item = new SoundTemplate();
                item.key = "P004:022_boy";
                item.Name = @"2d/Pf_boy023";
                item.Delay = 0f;
                item.IsLoop = false;
                item.Volume = 1f;
                
                msData.Add(item.key, item);
            }
            {
                // P004:002
                // 2d/P004_002
                SoundTemplate item = new SoundTemplate();
                // Id 002 comes after 017 to 022 in insertion order.
                item.key = "P004:002";
                item.Name = @"2d/P004_002";
                item.Delay = 0f;
                item.IsLoop = false;
                item.Volume = 1f;
                
                msData.Add(item.key, item);
            }
            {
                // P004:003
                // 2d/general_movein
                SoundTemplate item = new SoundTemplate();
                item.key = "P004:003";
                item.Name = @"2d/general_movein";
                item.Delay = 0f;
                item.IsLoop = false;
                item.Volume = 1f;
                
                msData.Add(item.key, item);
            }
            {
                // P004:004
                // 2d/P003_004
                SoundTemplate item = new SoundTemplate();
                item.key = "P004:004";
                // Uses the P003 scene's path P003_004, the same as P003:004.
                item.Name = @"2d/P003_004";
                item.Delay = 0f;
                item.IsLoop = false;
                item.Volume = 1f;
                
                msData.Add(item.key, item);
            }
            {
                // P004:005
                // 2d/P003_006_1:2d/P003_006_2:2d/P003_006_3
                SoundTemplate item = new SoundTemplate();
                item.key = "P004:005";
                item.Name = @"2d/P003_006_1:2d/P003_006_2:2d/P003_006_3";
                item.Delay = 0f;
                item.IsLoop = false;
                // Stored at 0.6 volume.
                item.Volume = 0.6f;
                
                msData.Add(item.key, item);
            }
            {
                // P004:006
                // 2d/Pf_girl008
                SoundTemplate item = new SoundTemplate();
                item.key = "P004:006";
                item.Name = @"2d/Pf_girl008";
                item.Delay = 0f;
                item.IsLoop = false;
                item.Volume = 1f;
                
                msData.Add(item.key, item);
            }
            {
                // P004:006_boy
                // 2d/Pf_boy008
                SoundTemplate item = new SoundTemplate();
                item.key = "P004:006_boy";
                item.Name = @"2d/Pf_boy008";
                item.Delay = 0f;
                item.IsLoop = false;
                item.Volume = 1f;
                
                msData.Add(item.key, item);
            }
            {
                // P004:007
                // 2d/general_movein
                SoundTemplate item = new SoundTemplate();
                // Same general_movein path as P004:003 two rows above.
                item.key = "P004:007";
                item.Name = @"2d/general_movein";
                item.Delay = 0f;
                item.IsLoop = false;
                item.Volume = 1f;
                
                msData.Add(item.key, item);
            }
            {
                // P004:008
                // 2d/General_touch
                SoundTemplate item = new SoundTemplate();
                // Same General_touch path as Common:004 and P013:005.
                item.key = "P004:008";
                item.Name = @"2d/General_touch";
                item.Delay = 0f;
                item.IsLoop = false;
                item.Volume = 1f;
                
                msData.Add(item.key, item);
            }
            {
                // P004:009
                // 2d/P004_009
                SoundTemplate item = new SoundTemplate();
                item.key = "P004:009";
                item.Name = @"2d/P004_009";
                item.Delay = 0f;
                item.IsLoop = false;
                item.Volume = 1f;
                
                msData.Add(item.key, item);
            }
            {
                // P004:010
                // 2d/P004_010_1:2d/P004_010_2:2d/P004_010_3:2d/P004_010_4:2d/P004_010_5
                SoundTemplate item = new SoundTemplate();
                item.key = "P004:010";
                // Five paths joined by ':', the most in any single row.
                item.Name = @"2d/P004_010_1:2d/P004_010_2:2d/P004_010_3:2d/P004_010_4:2d/P004_010_5";
                item.Delay = 0f;
                item.IsLoop = false;
                item.Volume = 1f;
                
                msData.Add(item.key, item);
            }
            {
                // P004:023
                // 2d/P004_017
                SoundTemplate item = new SoundTemplate();
                // Same path as P004:017. Id 023 is inserted between 010 and 011.
                item.key = "P004:023";
                item.Name = @"2d/P004_017";
                item.Delay = 0f;
                item.IsLoop = false;
                item.Volume = 1f;
                
                msData.Add(item.key, item);
            }
            {
                // P004:011
                // 2d/Pf_girl024
                SoundTemplate item = new SoundTemplate();
                // Girl line, paired with P004:011_boy.
                item.key = "P004:011";
                item.Name = @"2d/Pf_girl024";
                item.Delay = 0f;
                item.IsLoop = false;
                item.Volume = 1f;
                
                msData.Add(item.key, item);
            }
            {
                // P004:011_boy
                // 2d/Pf_boy024
                SoundTemplate item = new SoundTemplate();
                item.key = "P004:011_boy";
                item.Name = @"2d/Pf_boy024";
                item.Delay = 0f;
                item.IsLoop = false;
                item.Volume = 1f;
                
                msData.Add(item.key, item);
            }
            {
                // P004:012
                // 2d/P004_012
                SoundTemplate item = new SoundTemplate();
                item.key = "P004:012";
                item.Name = @"2d/P004_012";
                item.Delay = 0f;
                item.IsLoop = false;
                item.Volume = 1f;
                
                msData.Add(item.key, item);
            }
            {
                // P004:014
                // 2d/Pf_talk017
                SoundTemplate item = new SoundTemplate();
                item.key = "P004:014";
                item.Name = @"2d/Pf_talk017";
                item.Delay = 0f;
                item.IsLoop = false;
                item.Volume = 1f;
                
                msData.Add(item.key, item);
            }
            {
                // P004:015
                // 2d/Pf_girl025
                SoundTemplate item = new SoundTemplate();
                // Girl line, paired with P004:015_boy.
                item.key = "P004:015";
                item.Name = @"2d/Pf_girl025";
                item.Delay = 0f;
                item.IsLoop = false;
                item.Volume = 1f;
                
                msData.Add(item.key, item);
            }
            {
                // P004:015_boy
                // 2d/Pf_boy025
                SoundTemplate item = new SoundTemplate();
                item.key = "P004:015_boy";
                item.Name = @"2d/Pf_boy025";
                item.Delay = 0f;
                item.IsLoop = false;
                item.Volume = 1f;
                
                msData.Add(item.key, item);
            }
            {
                // P004:016
                // 2d/P004_016
                SoundTemplate item = new SoundTemplate();
                item.key = "P004:016";
                item.Name = @"2d/P004_016";
                item.Delay = 0f;
                item.IsLoop = false;
                item.Volume = 1f;
                
                msData.Add(item.key, item);
            }
            {
                // P005:001
                // 2d/Pf_sound008
                SoundTemplate item = new SoundTemplate();
                // Scene rows for P005 start here.
                item.key = "P005:001";
                item.Name = @"2d/Pf_sound008";
                item.Delay = 0f;
                item.IsLoop = false;
                item.Volume = 1f;
                
                msData.Add(item.key, item);
            }
            {
                // P005:002
                // 2d/Pf_sound009:2d/Pf_sound010:2d/Pf_sound011
                SoundTemplate item = new SoundTemplate();
                item.key = "P005:002";
                // Three paths joined by ':'.
                item.Name = @"2d/Pf_sound009:2d/Pf_sound010:2d/Pf_sound011";
                item.Delay = 0f;
                item.IsLoop = false;
                item.Volume = 1f;
                
                msData.Add(item.key, item);
            }
            {
                // P005:003
                // 2d/Pf_sound012
                SoundTemplate item = new SoundTemplate();
                item.key = "P005:003";
                item.Name = @"2d/Pf_sound012";
                item.Delay = 0f;
                item.IsLoop = false;
                item.Volume = 1f;
                
                msData.Add(item.key, item);
            }
            {
                // P005:004
                // 2d/Pf_sound013
                SoundTemplate item = new SoundTemplate();
                item.key = "P005:004";
                item.Name = @"2d/Pf_sound013";
                item.Delay = 0f;
                item.IsLoop = false;
                item.Volume = 1f;
                
                msData.Add(item.key, item);
            }
            {
                // P005:007
                // 2d/P005_007
                SoundTemplate item = new SoundTemplate();
                // Ids 005 and 006 have no rows, so Tem("P005", "005") returns null.
                item.key = "P005:007";
                item.Name = @"2d/P005_007";
                item.Delay = 0f;
                item.IsLoop = false;
                item.Volume = 1f;
                
                msData.Add(item.key, item);
            }
            {
                // P005:008
                // 2d/P005_008
                SoundTemplate item = new SoundTemplate();
                item.key = "P005:008";
                item.Name = @"2d/P005_008";
                item.Delay = 0f;
                item.IsLoop = false;
                item.Volume = 1f;
                
                msData.Add(item.key, item);
            }
            {
                // P005:009
                // 2d/Pf_girl009
                SoundTemplate item = new SoundTemplate();
                // Girl line, paired with P005:009_boy.
                item.key = "P005:009";
                item.Name = @"2d/Pf_girl009";
                item.Delay = 0f;
                item.IsLoop = false;
                item.Volume = 1f;
                
                msData.Add(item.key, item);
            }
            {
                // P005:009_boy
                // 2d/Pf_boy009
                SoundTemplate item = new SoundTemplate();
                item.key = "P005:009_boy";
                item.Name = @"2d/Pf_boy009";
                item.Delay = 0f;
                item.IsLoop = false;
                item.Volume = 1f;
                
                msData.Add(item.key, item);
            }
            {
                // P005:010
                // 2d/P012_002
                SoundTemplate item = new SoundTemplate();
                item.key = "P005:010";
                // Uses the P012 scene's path P012_002 and loops. The same path is stored under
                // P009:003, P011:004 and P012:002.
                item.Name = @"2d/P012_002";
                item.Delay = 0f;
                item.IsLoop = true;
                item.Volume = 1f;
                
                msData.Add(item.key, item);
            }
            {
                // P005:011
                // 2d/009_005
                SoundTemplate item = new SoundTemplate();
                item.key = "P005:011";
                item.Name = @"2d/009_005";
                item.Delay = 0f;
                item.IsLoop = false;
                item.Volume = 1f;
                
                msData.Add(item.key, item);
            }
            {
                // P005:012
                // 2d/P005_012
                SoundTemplate item = new SoundTemplate();
                // The path P005_012 is also used by P009:004 and P011:010.
                item.key = "P005:012";
                item.Name = @"2d/P005_012";
                item.Delay = 0f;
                item.IsLoop = false;
                item.Volume = 1f;
                
                msData.Add(item.key, item);
            }
            {
                // P005:013
                // 2d/P009_009
                SoundTemplate item = new SoundTemplate();
                item.key = "P005:013";
                // Same P009_009 path as Common:001, P009:009 and P014:015.
                item.Name = @"2d/P009_009";
                item.Delay = 0f;
                item.IsLoop = false;
                item.Volume = 1f;
                
                msData.Add(item.key, item);
            }
            {
                // P007:001
                // 2d/P007_001
                SoundTemplate item = new SoundTemplate();
                // Scene rows for P007 start here.
                item.key = "P007:001";
                item.Name = @"2d/P007_001";
                item.Delay = 0f;
                item.IsLoop = false;
                // Stored at 0.6 volume.
                item.Volume = 0.6f;
                
                msData.Add(item.key, item);
            }
            {
                // P007:002
                // 2d/Pf_sound044
                SoundTemplate item = new SoundTemplate();
                item.key = "P007:002";
                item.Name = @"2d/Pf_sound044";
                item.Delay = 0f;
                item.IsLoop = false;
                item.Volume = 1f;
                
                msData.Add(item.key, item);
            }
            {
                // P007:003
                // 2d/P007_003
                SoundTemplate item = new SoundTemplate();
                item.key = "P007:003";
                item.Name = @"2d/P007_003";
                item.Delay = 0f;
                item.IsLoop = false;
                item.Volume = 1f;
                
                msData.Add(item.key, item);
            }
            {
                // P007:004
                // 2d/P007_004
                SoundTemplate item = new SoundTemplate();
                item.key = "P007:004";
                item.Name = @"2d/P007_004";
                item.Delay = 0f;
                item.IsLoop = false;
                item.Volume = 1f;
                
                msData.Add(item.key, item);
            }
            {
                // P007:005
                // 2d/general_movein
                SoundTemplate item = new SoundTemplate();
                item.key = "P007:005";
                item.Name = @"2d/general_movein";
                item.Delay = 0f;
                item.IsLoop = false;
                item.Volume = 1f;
                
                msData.Add(item.key, item);
            }
            {
                // P007:006
                // 2d/refuel
                SoundTemplate item = new SoundTemplate();
                // Loops at 0.6 volume.
                item.key = "P007:006";
                item.Name = @"2d/refuel";
                item.Delay = 0f;
                item.IsLoop = true;
                item.Volume = 0.6f;
                
                msData.Add(item.key, item);
            }
            {
                // P007:006_1
                // 2d/P007_006_1
                SoundTemplate item = new SoundTemplate();
                // Lis("P007", "006") returns only the looping P007:006. This row is found by its
                // full key or by Lis("P007").
                item.key = "P007:006_1";
                item.Name = @"2d/P007_006_1";
                item.Delay = 0f;
                item.IsLoop = false;
                // 0.5, used by no other row in the table.
                item.Volume = 0.5f;
                
                msData.Add(item.key, item);
            }
            {
                // P007:007
                // 2d/P007_003
                SoundTemplate item = new SoundTemplate();
                item.key = "P007:007";
                // Same path as P007:003.
                item.Name = @"2d/P007_003";
                item.Delay = 0f;
                item.IsLoop = false;
                item.Volume = 1f;
                
                msData.Add(item.key, item);
            }
            {
                // P007:008
                // 2d/P007_008
                SoundTemplate item = new SoundTemplate();
                item.key = "P007:008";
                item.Name = @"2d/P007_008";
                item.Delay = 0f;
                item.IsLoop = false;
                // Stored at 0.6 volume.
                item.Volume = 0.6f;
                
                msData.Add(item.key, item);
            }
            {
                // P009:001
                // 2d/Pf_girl010
                SoundTemplate item = new SoundTemplate();
                // Scene rows for P009 start here. Girl line, paired with P009:001_boy.
                item.key = "P009:001";
                item.Name = @"2d/Pf_girl010";
                item.Delay = 0f;
                item.IsLoop = false;
                item.Volume = 1f;
                
                msData.Add(item.key, item);
            }
            {
                // P009:001_boy
                // 2d/Pf_boy010
                SoundTemplate item = new SoundTemplate();
                item.key = "P009:001_boy";
                item.Name = @"2d/Pf_boy010";
                item.Delay = 0f;
                item.IsLoop = false;
                item.Volume = 1f;
                
                msData.Add(item.key, item);
            }
            {
                // P009:003
                // 2d/P012_002
                SoundTemplate item = new SoundTemplate();
                item.key = "P009:003";
                // Loops on the P012_002 path, like P005:010 and P012:002.
                item.Name = @"2d/P012_002";
                item.Delay = 0f;
                item.IsLoop = true;
                item.Volume = 1f;
                
                msData.Add(item.key, item);
            }
            {
                // P009:004
                // 2d/P005_012
                SoundTemplate item = new SoundTemplate();
                item.key = "P009:004";
                // Same path as P005:012 and P011:010.
                item.Name = @"2d/P005_012";
                item.Delay = 0f;
                item.IsLoop = false;
                item.Volume = 1f;
                
                msData.Add(item.key, item);
            }
            {
                // P009:005
                // 2d/P009_005
                SoundTemplate item = new SoundTemplate();
                item.key = "P009:005";
                item.Name = @"2d/P009_005";
                item.Delay = 0f;
                // Loops at full volume.
                item.IsLoop = true;
                item.Volume = 1f;
                
                msData.Add(item.key, item);
            }
            {
                // P009:010
                // 2d/P009_010_1:2d/P009_010_2:2d/P009_010_3:2d/P009_010_4
                SoundTemplate item = new SoundTemplate();
                // Four paths joined by ':'. Id 010 is inserted before 006 to 009.
                item.key = "P009:010";
                item.Name = @"2d/P009_010_1:2d/P009_010_2:2d/P009_010_3:2d/P009_010_4";
                item.Delay = 0f;
                item.IsLoop = false;
                item.Volume = 1f;
                
                msData.Add(item.key, item);
            }
            {
                // P009:006
                // 2d/Pf_girl011
                SoundTemplate item = new SoundTemplate();
                // Girl line, paired with P009:006_boy.
                item.key = "P009:006";
                item.Name = @"2d/Pf_girl011";
                item.Delay = 0f;
                item.IsLoop = false;
                item.Volume = 1f;
                
                msData.Add(item.key, item);
            }
            {
                // P009:006_boy
                // 2d/Pf_boy011
                SoundTemplate item = new SoundTemplate();
                item.key = "P009:006_boy";
                item.Name = @"2d/Pf_boy011";
                item.Delay = 0f;
                item.IsLoop = false;
                item.Volume = 1f;
                
                msData.Add(item.key, item);
            }
            {
                // P009:007
                // 2d/general_movein
                SoundTemplate item = new SoundTemplate();
                item.key = "P009:007";
                item.Name = @"2d/general_movein";
                item.Delay = 0f;
                item.IsLoop = false;
                item.Volume = 1f;
                
                msData.Add(item.key, item);
            }
            {
                // P009:008
                // 2d/P009_008
                SoundTemplate item = new SoundTemplate();
                item.key = "P009:008";
                item.Name = @"2d/P009_008";
                item.Delay = 0f;
                // Loops at full volume.
                item.IsLoop = true;
                item.Volume = 1f;
                
                msData.Add(item.key, item);
            }
            {
                // P009:009
                // 2d/P009_009
                SoundTemplate item = new SoundTemplate();
                item.key = "P009:009";
                // Same path as Common:001, P005:013 and P014:015.
                item.Name = @"2d/P009_009";
                item.Delay = 0f;
                item.IsLoop = false;
                item.Volume = 1f;
                
                msData.Add(item.key, item);
            }
            {
                // P010:001
                // 2d/Pf_sound042
                SoundTemplate item = new SoundTemplate();
                // Scene rows for P010 start here.
                item.key = "P010:001";
                item.Name = @"2d/Pf_sound042";
                item.Delay = 0f;
                item.IsLoop = false;
                item.Volume = 1f;
                
                msData.Add(item.key, item);
            }
            {
                // P010:002
                // 2d/general_movein
                SoundTemplate item = new SoundTemplate();
                item.key = "P010:002";
                item.Name = @"2d/general_movein";
                item.Delay = 0f;
                item.IsLoop = false;
                item.Volume = 1f;
                
                msData.Add(item.key, item);
            }
            {
                // P010:003
                // 2d/P010_003
                SoundTemplate item = new SoundTemplate();
                item.key = "P010:003";
                item.Name = @"2d/P010_003";
                item.Delay = 0f;
                item.IsLoop = false;
                item.Volume = 1f;
                
                msData.Add(item.key, item);
            }
            {
                // P010:004
                // 2d/P010_004
                SoundTemplate item = new SoundTemplate();
                item.key = "P010:004";
                item.Name = @"2d/P010_004";
                item.Delay = 0f;
                item.IsLoop = false;
                item.Volume = 1f;
                
                msData.Add(item.key, item);
            }
            {
                // P010:005
                // 2d/P010_005
                SoundTemplate item = new SoundTemplate();
                item.key = "P010:005";
                item.Name = @"2d/P010_005";
                item.Delay = 0f;
                // Loops at full volume.
                item.IsLoop = true;
                item.Volume = 1f;
                
                msData.Add(item.key, item);
            }
            {
                // P010:007
                // 2d/general_movein
                SoundTemplate item = new SoundTemplate();
                item.key = "P010:007";
                item.Name = @"2d/general_movein";
                item.Delay = 0f;
                item.IsLoop = false;
                item.Volume = 1f;
                
                msData.Add(item.key, item);
            }
            {
                // P010:008
                // 2d/P010_008
                SoundTemplate item = new SoundTemplate();
                item.key = "P010:008";
                item.Name = @"2d/P010_008";
                item.Delay = 0f;
                item.IsLoop = false;
                item.Volume = 1f;
                
                msData.Add(item.key, item);
            }
            {
                // P010:009
                // 2d/P010_016
                SoundTemplate item = new SoundTemplate();
                // Plays the P010_016 path, also stored under P010:016. Two keys reach the same
                // clip with identical settings.
                item.key = "P010:009";
                item.Name = @"2d/P010_016";
                item.Delay = 0f;
                item.IsLoop = false;
                item.Volume = 1f;
                
                msData.Add(item.key, item);
            }
            {
                // P010:011
                // 2d/P010_011
                SoundTemplate item = new SoundTemplate();
                item.key = "P010:011";
                item.Name = @"2d/P010_011";
                item.Delay = 0f;
                item.IsLoop = false;
                item.Volume = 1f;
                
                msData.Add(item.key, item);
            }
            {
                // P010:012
                // 2d/Pf_sound043
                SoundTemplate item = new SoundTemplate();
                item.key = "P010:012";
                item.Name = @"2d/Pf_sound043";
                item.Delay = 0f;
                item.IsLoop = false;
                item.Volume = 1f;
                
                msData.Add(item.key, item);
            }
            {
                // P010:013
                // 2d/P010_004
                SoundTemplate item = new SoundTemplate();
                item.key = "P010:013";
                // Same path as P010:004.
                item.Name = @"2d/P010_004";
                item.Delay = 0f;
                item.IsLoop = false;
                item.Volume = 1f;
                
                msData.Add(item.key, item);
            }
            {
                // P010:014
                // 2d/P012_003
                SoundTemplate item = new SoundTemplate();
                item.key = "P010:014";
                // Same path as P012:003, but this row loops and that one does not. Loop and volume
                // belong to the key, not to the path.
                item.Name = @"2d/P012_003";
                item.Delay = 0f;
                item.IsLoop = true;
                item.Volume = 1f;
                
                msData.Add(item.key, item);
            }
            {
                // P010:015
                // 2d/P010_011
                SoundTemplate item = new SoundTemplate();
                item.key = "P010:015";
                // Same path as P010:011.
                item.Name = @"2d/P010_011";
                item.Delay = 0f;
                item.IsLoop = false;
                item.Volume = 1f;
                
                msData.Add(item.key, item);
            }
            {
                // P010:016
                // 2d/P010_016
                SoundTemplate item = new SoundTemplate();
                item.key = "P010:016";
                // Same path as P010:009.
                item.Name = @"2d/P010_016";
                item.Delay = 0f;
                item.IsLoop = false;
                item.Volume = 1f;
                
                msData.Add(item.key, item);
            }
            {
                // P011:004
                // 2d/P012_002
                SoundTemplate item = new SoundTemplate();
                // Scene rows for P011 start here.
                item.key = "P011:004";
                item.Name = @"2d/P012_002";
                item.Delay = 0f;
                // Does not loop, although P005:010, P009:003 and P012:002 loop on the same
                // P012_002 path.
                item.IsLoop = false;
                item.Volume = 1f;
                
                msData.Add(item.key, item);
            }
            {
                // P011:005
                // 2d/P011_005
                SoundTemplate item = new SoundTemplate();
                item.key = "P011:005";
                item.Name = @"2d/P011_005";
                item.Delay = 0f;
                item.IsLoop = false;
                item.Volume = 1f;
                
                msData.Add(item.key, item);
            }
            {
                // P011:007
                // 2d/P011_007girl_1:2d/P011_007girl_2
                SoundTemplate item = new SoundTemplate();
                item.key = "P011:007";
                // Same Name text as Common:failure_01.
                item.Name = @"2d/P011_007girl_1:2d/P011_007girl_2";
                item.Delay = 0f;
                item.IsLoop = false;
                item.Volume = 1f;
                
                msData.Add(item.key, item);
            }
            {
                // P011:007_boy
                // 2d/P011_007boy_1:2d/P011_007boy_2
                SoundTemplate item = new SoundTemplate();
                // Same Name text as Common:failure_01_boy.
                item.key = "P011:007_boy";
                item.Name = @"2d/P011_007boy_1:2d/P011_007boy_2";
                item.Delay = 0f;
                item.IsLoop = false;
                item.Volume = 1f;
                
                msData.Add(item.key, item);
            }
            {
                // P011:008
                // 2d/P011_008
                SoundTemplate item = new SoundTemplate();
                item.key = "P011:008";
                item.Name = @"2d/P011_008";
                item.Delay = 0f;
                item.IsLoop = false;
                item.Volume = 1f;
                
                msData.Add(item.key, item);
            }
            {
                // P011:009
                // 2d/Pf_sound014:2d/Pf_sound015:2d/Pf_sound016:2d/Pf_sound017
                SoundTemplate item = new SoundTemplate();
                item.key = "P011:009";
                // Four paths. Pf_sound015 and Pf_sound016 also appear in P012:007.
                item.Name = @"2d/Pf_sound014:2d/Pf_sound015:2d/Pf_sound016:2d/Pf_sound017";
                item.Delay = 0f;
                item.IsLoop = false;
                item.Volume = 1f;
                
                msData.Add(item.key, item);
            }
            {
                // P011:010
                // 2d/P005_012
                SoundTemplate item = new SoundTemplate();
                item.key = "P011:010";
                // Same path as P005:012 and P009:004.
                item.Name = @"2d/P005_012";
                item.Delay = 0f;
                item.IsLoop = false;
                item.Volume = 1f;
                
                msData.Add(item.key, item);
            }
            {
                // P012:002
                // 2d/P012_002
                SoundTemplate item = new SoundTemplate();
                // Scene rows for P012 start here.
                item.key = "P012:002";
                item.Name = @"2d/P012_002";
                item.Delay = 0f;
                // Loops, like the other rows that use this path except P011:004.
                item.IsLoop = true;
                item.Volume = 1f;
                
                msData.Add(item.key, item);
            }
            {
                // P012:003
                // 2d/P012_003
                SoundTemplate item = new SoundTemplate();
                item.key = "P012:003";
                item.Name = @"2d/P012_003";
                item.Delay = 0f;
                // Does not loop, while P010:014 loops on the same path.
                item.IsLoop = false;
                item.Volume = 1f;
                
                msData.Add(item.key, item);
            }
            {
                // P012:004
                // 2d/V_girl_yeah
                SoundTemplate item = new SoundTemplate();
                // Girl cheer, paired with P012:004_boy.
                item.key = "P012:004";
                item.Name = @"2d/V_girl_yeah";
                item.Delay = 0f;
                item.IsLoop = false;
                item.Volume = 1f;
                
                msData.Add(item.key, item);
            }
            {
                // P012:004_boy
                // 2d/V_boy_yeah
                SoundTemplate item = new SoundTemplate();
                item.key = "P012:004_boy";
                item.Name = @"2d/V_boy_yeah";
                item.Delay = 0f;
                item.IsLoop = false;
                item.Volume = 1f;
                
                msData.Add(item.key, item);
            }
            {
                // P012:006
                // 2d/P012_006
                SoundTemplate item = new SoundTemplate();
                item.key = "P012:006";
                item.Name = @"2d/P012_006";
                item.Delay = 0f;
                item.IsLoop = false;
                item.Volume = 1f;
                
                msData.Add(item.key, item);
            }
            {
                // P012:007
                // 2d/Pf_sound015:2d/Pf_sound016:2d/Pf_sound025
                SoundTemplate item = new SoundTemplate();
                item.key = "P012:007";
                // Three paths, two of them shared with P011:009.
                item.Name = @"2d/Pf_sound015:2d/Pf_sound016:2d/Pf_sound025";
                item.Delay = 0f;
                item.IsLoop = false;
                item.Volume = 1f;
                
                msData.Add(item.key, item);
            }
            {
                // P013:003
                // 2d/P013_003
                SoundTemplate item = new SoundTemplate();
                // Scene rows for P013 start here.
                item.key = "P013:003";
                item.Name = @"2d/P013_003";
                item.Delay = 0f;
                item.IsLoop = false;
                // Stored at 0.6 volume, as is P013:004.
                item.Volume = 0.6f;
                
                msData.Add(item.key, item);
            }
            {
                // P013:004
                // 2d/P013_004
                SoundTemplate item = new SoundTemplate();
                item.key = "P013:004";
                item.Name = @"2d/P013_004";
                item.Delay = 0f;
                item.IsLoop = false;
                item.Volume = 0.6f;
                
                msData.Add(item.key, item);
            }
            {
                // P013:005
                // 2d/General_touch
                SoundTemplate item = new SoundTemplate();
                item.key = "P013:005";
                // Same General_touch path as Common:004 and P004:008.
                item.Name = @"2d/General_touch";
                item.Delay = 0f;
                item.IsLoop = false;
                item.Volume = 1f;
                
                msData.Add(item.key, item);
            }
            {
                // P013:009
                // 2d/P013_009
                SoundTemplate item = new SoundTemplate();
                // Id 009 is inserted before 006 and 008.
                item.key = "P013:009";
                item.Name = @"2d/P013_009";
                item.Delay = 0f;
                item.IsLoop = false;
                item.Volume = 1f;
                
                msData.Add(item.key, item);
            }
            {
                // P013:006
                // 2d/P013_006girl_1:2d/P013_006girl_2
                SoundTemplate item = new SoundTemplate();
                item.key = "P013:006";
                // Same girl pair as P001:007_01 and P002:007_01.
                item.Name = @"2d/P013_006girl_1:2d/P013_006girl_2";
                item.Delay = 0f;
                item.IsLoop = false;
                item.Volume = 1f;
                
                msData.Add(item.key, item);
            }
            {
                // P013:006_boy
                // 2d/P013_006boy_1:2d/P013_006boy_2
                SoundTemplate item = new SoundTemplate();
                item.key = "P013:006_boy";
                item.Name = @"2d/P013_006boy_1:2d/P013_006boy_2";
                item.Delay = 0f;
                item.IsLoop = false;
                item.Volume = 1f;
                
                msData.Add(item.key, item);
            }
            {
                // P013:008
                // 2d/Pf_sound030:2d/Pf_sound031:2d/Pf_sound032
                SoundTemplate item = new SoundTemplate();
                item.key = "P013:008";
                // Three paths joined by ':'.
                item.Name = @"2d/Pf_sound030:2d/Pf_sound031:2d/Pf_sound032";
                item.Delay = 0f;
                item.IsLoop = false;
                item.Volume = 1f;
                
                msData.Add(item.key, item);
            }
            {
                // P013:010
                // 2d/correct3
                SoundTemplate item = new SoundTemplate();
                item.key = "P013:010";
                item.Name = @"2d/correct3";
                item.Delay = 0f;
                item.IsLoop = false;
                item.Volume = 1f;
                
                msData.Add(item.key, item);
            }
            {
                // P013:011
                // 2d/P013_011
                SoundTemplate item = new SoundTemplate();
                item.key = "P013:011";
                item.Name = @"2d/P013_011";
                item.Delay = 0f;
                item.IsLoop = false;
                item.Volume = 1f;
                
                msData.Add(item.key, item);
            }
            {
                // P014:016
                // 2d/Pf_girl026
                SoundTemplate item = new SoundTemplate();
                // Scene rows for P014 start here, with ids 016 to 022 before 002. Girl line,
                // paired with P014:016_boy.
                item.key = "P014:016";
                item.Name = @"2d/Pf_girl026";
                item.Delay = 0f;
                item.IsLoop = false;
                item.Volume = 1f;
                
                msData.Add(item.key, item);
            }
            {
                // P014:016_boy
                // 2d/Pf_boy026
                SoundTemplate item = new SoundTemplate();
                item.key = "P014:016_boy";
                item.Name = @"2d/Pf_boy026";
                item.Delay = 0f;
                item.IsLoop = false;
                item.Volume = 1f;
                
                msData.Add(item.key, item);
            }
            {
                // P014:017
                // 2d/Pf_talk005
                SoundTemplate item = new SoundTemplate();
                item.key = "P014:017";
                // Same path as P002:014, but at full volume where P002:014 uses 0.7.
                item.Name = @"2d/Pf_talk005";
                item.Delay = 0f;
                item.IsLoop = false;
                item.Volume = 1f;
                
                msData.Add(item.key, item);
            }
            {
                // P014:018
                // 2d/Pf_girl027
                SoundTemplate item = new SoundTemplate();
                // Girl line, paired with P014:018_boy.
                item.key = "P014:018";
                item.Name = @"2d/Pf_girl027";
                item.Delay = 0f;
                item.IsLoop = false;
                item.Volume = 1f;
                
                msData.Add(item.key, item);
            }
            {
                // P014:018_boy
                // 2d/Pf_boy027
                SoundTemplate item = new SoundTemplate();
                item.key = "P014:018_boy";
                item.Name = @"2d/Pf_boy027";
                item.Delay = 0f;
                item.IsLoop = false;
                item.Volume = 1f;
                
                msData.Add(item.key, item);
            }
            {
                // P014:019
                // 2d/Pf_talk018
                SoundTemplate item = new SoundTemplate();
                item.key = "P014:019";
                item.Name = @"2d/Pf_talk018";
                item.Delay = 0f;
                item.IsLoop = false;
                item.Volume = 1f;
                
                msData.Add(item.key, item);
            }
            {
                // P014:020
                // 2d/Pf_talk019
                SoundTemplate item = new SoundTemplate();
                item.key = "P014:020";
                item.Name = @"2d/Pf_talk019";
                item.Delay = 0f;
                item.IsLoop = false;
                item.Volume = 1f;
                
                msData.Add(item.key, item);
            }
            {
                // P014:021
                // 2d/Pf_girl028
                SoundTemplate item = new SoundTemplate();
                // Girl line, paired with P014:021_boy.
                item.key = "P014:021";
                item.Name = @"2d/Pf_girl028";
                item.Delay = 0f;
                item.IsLoop = false;
                item.Volume = 1f;
                
                msData.Add(item.key, item);
            }
            {
                // P014:021_boy
                // 2d/Pf_boy028
                SoundTemplate item = new SoundTemplate();
                item.key = "P014:021_boy";
                item.Name = @"2d/Pf_boy028";
                item.Delay = 0f;
                item.IsLoop = false;
                item.Volume = 1f;
                
                msData.Add(item.key, item);
            }
            {
                // P014:022
                // 2d/Pf_talk013
                SoundTemplate item = new SoundTemplate();
                item.key = "P014:022";
                item.Name = @"2d/Pf_talk013";
                item.Delay = 0f;
                item.IsLoop = false;
                item.Volume = 1f;
                
                msData.Add(item.key, item);
            }
            {
                // P014:002
                // 2d/general_movein
                SoundTemplate item = new SoundTemplate();
                item.key = "P014:002";
                item.Name = @"2d/general_movein";
                item.Delay = 0f;
                item.IsLoop = false;
                item.Volume = 1f;
                
                msData.Add(item.key, item);
            }
            {
                // P014:003
                // 2d/P014_003
                SoundTemplate item = new SoundTemplate();
                item.key = "P014:003";
                item.Name = @"2d/P014_003";
                item.Delay = 0f;
                item.IsLoop = false;
                item.Volume = 1f;
                
                msData.Add(item.key, item);
            }
            {
                // P014:004
                // 2d/P014_004
                SoundTemplate item = new SoundTemplate();
                item.key = "P014:004";
                item.Name = @"2d/P014_004";
                item.Delay = 0f;
                item.IsLoop = false;
                item.Volume = 1f;
                
                msData.Add(item.key, item);
            }
            {
                // P014:006
                // 2d/P014_006
                SoundTemplate item = new SoundTemplate();
                item.key = "P014:006";
                item.Name = @"2d/P014_006";
                item.Delay = 0f;
                item.IsLoop = false;
                // Stored at 0.6 volume.
                item.Volume = 0.6f;
                
                msData.Add(item.key, item);
            }
            {
                // P014:007
                // 2d/Pf_girl013
                SoundTemplate item = new SoundTemplate();
                // Girl line, paired with P014:007_boy.
                item.key = "P014:007";
                item.Name = @"2d/Pf_girl013";
                item.Delay = 0f;
                item.IsLoop = false;
                item.Volume = 1f;
                
                msData.Add(item.key, item);
            }
            {
                // P014:007_boy
                // 2d/Pf_boy013
                SoundTemplate item = new SoundTemplate();
                item.key = "P014:007_boy";
                item.Name = @"2d/Pf_boy013";
                item.Delay = 0f;
                item.IsLoop = false;
                item.Volume = 1f;
                
                msData.Add(item.key, item);
            }
            {
                // P014:008
                // 2d/P014_008
                SoundTemplate item = new SoundTemplate();
                item.key = "P014:008";
                item.Name = @"2d/P014_008";
                item.Delay = 0f;
                item.IsLoop = false;
                item.Volume = 1f;
                
                msData.Add(item.key, item);
            }
            {
                // P014:009
                // 2d/P014_009
                SoundTemplate item = new SoundTemplate();
                item.key = "P014:009";
                item.Name = @"2d/P014_009";
                item.Delay = 0f;
                item.IsLoop = false;
                item.Volume = 1f;
                
                msData.Add(item.key, item);
            }
            {
                // P014:010
                // 2d/Pf_talk004
                SoundTemplate item = new SoundTemplate();
                item.key = "P014:010";
                // Same Pf_talk004 path as P001:011 and P002:011.
                item.Name = @"2d/Pf_talk004";
                item.Delay = 0f;
                item.IsLoop = false;
                item.Volume = 1f;
                
                msData.Add(item.key, item);
            }
            {
                // P014:011
                // 2d/Pf_girl029
                SoundTemplate item = new SoundTemplate();
                // Girl line, paired with P014:011_boy.
                item.key = "P014:011";
                item.Name = @"2d/Pf_girl029";
                item.Delay = 0f;
                item.IsLoop = false;
                item.Volume = 1f;
                
                msData.Add(item.key, item);
            }
            {
                // P014:011_boy
                // 2d/Pf_boy029
                SoundTemplate item = new SoundTemplate();
                item.key = "P014:011_boy";
                item.Name = @"2d/Pf_boy029";
                item.Delay = 0f;
                item.IsLoop = false;
                item.Volume = 1f;
                
                msData.Add(item.key, item);
            }
            {
                // P014:012
                // 2d/Pf_talk021
                SoundTemplate item = new SoundTemplate();
                item.key = "P014:012";
                item.Name = @"2d/Pf_talk021";
                item.Delay = 0f;
                item.IsLoop = false;
                item.Volume = 1f;
                
                msData.Add(item.key, item);
            }
            {
                // P014:013
                // 2d/P014_013
                SoundTemplate item = new SoundTemplate();
                item.key = "P014:013";
                item.Name = @"2d/P014_013";
                item.Delay = 0f;
                item.IsLoop = false;
                item.Volume = 1f;
                
                msData.Add(item.key, item);
            }
            {
                // P014:015
                // 2d/P009_009
                SoundTemplate item = new SoundTemplate();
                item.key = "P014:015";
                // Same P009_009 path as Common:001, P005:013 and P009:009.
                item.Name = @"2d/P009_009";
                item.Delay = 0f;
                item.IsLoop = false;
                item.Volume = 1f;
                
                // Last row added. After it, the first call is complete, and every later call skips
                // straight to the return.
                msData.Add(item.key, item);
            }
            
            
        }
        // Returns the live table itself, not a copy, on the first call and every call after.
        return msData;
    }
    /// <summary>
    /// Returns the one entry whose key equals the arguments joined with ':', or null when no entry
    /// has that key. Tem("P001", "013") and Tem("P001:013") both look up "P001:013", because a
    /// single argument is used as it is. No trailing separator is added, unlike Lis, so the
    /// arguments must spell the whole key. A boy variant is reached only by naming it, as in
    /// Tem("P001", "013_boy").
    /// </summary>
    public static SoundTemplate Tem(params object[] keys)
    {
        // Ensures the table is built before the lookup.
        Dic();
        // keys[0] is read without a check. A call with no arguments throws
        // IndexOutOfRangeException, and a null first argument throws on ToString.
        var builder = new System.Text.StringBuilder(keys[0].ToString());
        if (keys.Length > 1)
        {
            // Starts at 1 because the first argument already seeded the builder. Each further
            // argument goes after a ':', so Tem("P004", "020", "boy") builds "P004:020:boy". No
            // key spells that, since variants are joined with '_' and not ':'.
            for (var i = 1; i < keys.Length; i++)
            {
                builder.Append(":").Append(keys[i].ToString());
            }
        }
        SoundTemplate template;
        // Exact match with the dictionary's default string comparer, which is case-sensitive, so
        // Tem("p001", "013") finds nothing. Numeric arguments keep no leading zeros, so
        // Tem("P001", 13) looks up "P001:13" and misses.
        if (msData.TryGetValue(builder.ToString(), out template))
        {
            return template;
        }
        // A missing key returns null instead of throwing, so a caller must check the result before
        // reading Name, IsLoop or Volume.
        return null;
    }
}
