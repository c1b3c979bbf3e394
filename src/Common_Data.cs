/*
 * Two in-memory lookup tables of game data. Character entries hold a prefab path, lock state,
 * gender flag, required items and clothing; medal entries hold an icon, lock state and price. Each
 * class builds its table once, on the first call to Dic, and keeps returning that same dictionary.
 * Lis and Tem call Dic first so the table exists, then query it: Lis by leading key segments, Tem
 * by exact key. Keys are segments joined with ':', such as 'Player:1001' and 'NPC:1001' for
 * characters, while medals use single-segment keys such as '1001'.
 */
using System;
using System.Collections.Generic;

/// <summary>
/// 生成文件 CharacterTemplate.cs
/// </summary>
public class CharacterTemplate
{
        /// <summary>
        /// Holds the same string the entry is stored under in msData.
        /// </summary>
        public string key;

        /// <summary>
        /// 玩家Prefab模型
        /// </summary>
        public string Path;

        /// <summary>
        /// 角色加锁
        /// </summary>
        public bool IsLocked;

        /// <summary>
        /// 是否是女生，默认不是
        /// </summary>
        public bool Isgirl;

        /// <summary>
        /// 解锁需要的物品
        /// </summary>
        public string NeedItem;

        /// <summary>
        /// 衣服，动物在选择界面显示的衣服
        /// </summary>
        public string Cloth;


        /// <summary>
        /// Shared by every caller. Entries are returned by reference, so changing a field on a
        /// returned template changes it for every later lookup in the same run.
        /// </summary>
        protected static Dictionary<string, CharacterTemplate> msData = new Dictionary<string, CharacterTemplate>();
        /// <summary>
        /// Guards the one-time fill; nothing in this class sets it back to false or removes
        /// entries.
        /// </summary>
        protected static bool msIsInit = false;

        /// <summary>
        /// 模糊查找Entity中key项开始相等的项，返回结果的集合
        /// </summary>
        /// <param name="keys"> 查找的Key</param>
        /// <returns> 结果集合</returns> 
        public static List<CharacterTemplate> Lis(params object[] keys)
        {
                 Dic();            
                 string head = string.Empty;

                  foreach (object key in keys)
                 {
                         // Each key argument gets a trailing ':', so ('Player') becomes 'Player:'
                         // and ('NPC', 1003) becomes 'NPC:1003:'.
                         head+=key.ToString()+":";
                 }
                 List<CharacterTemplate> result = new List<CharacterTemplate>();
                 foreach (KeyValuePair<string, CharacterTemplate> kvp in msData)
                 {
                        // Appending ':' to the stored key makes the match work on whole segments.
                        // 'Player:' matches 'Player:1001:', but ('NPC', 100) gives 'NPC:100:',
                        // which matches no NPC key. With no arguments the head is empty and every
                        // entry is returned.
                        if ((kvp.Key.ToString() + ":").StartsWith(head))
                        {
                                 result.Add(kvp.Value);
                        }
                 }

                 // Order follows Dictionary enumeration, which has no documented order; an empty
                 // list, not null, comes back when nothing matches.
                 return result;
         }
        /// <summary>
        /// 返回Entity数据集合，集合中key和模板一样，这个集合被做成了静态缓存，所以是全局唯一 
        /// </summary>
        /// <returns> Entity数据集合</returns>
        public static Dictionary<string, CharacterTemplate> Dic()
        {
                // The first call fills twelve character entries; later calls return the same
                // dictionary untouched.
                if (!msIsInit)
                {
                      msIsInit = true;
                     // One variable is reused, but each new CharacterTemplate is a separate
                     // object, so earlier Adds keep their own references.
                     CharacterTemplate st;


                            // Among Player entries only this one starts unlocked. All six share
                            // the same six-item NeedItem list and the same Cloth, and Isgirl is
                            // true only for 1001, 1002 and 1005.
                            st = new CharacterTemplate();
                            // The 'Player' prefix lets Lis('Player') gather all six playable
                            // characters in one call.
                            st.key = "Player:1001";
                            st.Path = "Entity/Prefab/CH_Cat";
                            st.IsLocked = false;
                            st.Isgirl = true;
                            // NeedItem lists item keys separated by ':', in the same style as the
                            // table keys; this table only stores the string.
                            st.NeedItem = "Goods101:Goods102:Goods103:Goods105:Goods106:Goods107";
                            st.Cloth = "CH_Clothes_01";
                            // Dictionary.Add throws on a duplicate key, so each key in this fill
                            // must be unique.
                            msData.Add( st.key, st );

                            st = new CharacterTemplate();
                            st.key = "Player:1002";
                            st.Path = "Entity/Prefab/CH_Bunny";
                            st.IsLocked = true;
                            st.Isgirl = true;
                            st.NeedItem = "Goods101:Goods102:Goods103:Goods105:Goods106:Goods107";
                            st.Cloth = "CH_Clothes_01";
                            msData.Add( st.key, st );

                            st = new CharacterTemplate();
                            st.key = "Player:1003";
                            st.Path = "Entity/Prefab/CH_Dog";
                            st.IsLocked = true;
                            st.Isgirl = false;
                            st.NeedItem = "Goods101:Goods102:Goods103:Goods105:Goods106:Goods107";
                            st.Cloth = "CH_Clothes_01";
                            msData.Add( st.key, st );

                            st = new CharacterTemplate();
                            st.key = "Player:1004";
                            st.Path = "Entity/Prefab/CH_Monkey";
                            st.IsLocked = true;
                            st.Isgirl = false;
                            st.NeedItem = "Goods101:Goods102:Goods103:Goods105:Goods106:Goods107";
                            st.Cloth = "CH_Clothes_01";
                            msData.Add( st.key, st );

                            st = new CharacterTemplate();
                            st.key = "Player:1005";
                            st.Path = "Entity/Prefab/CH_Raccon";
                            st.IsLocked = true;
                            st.Isgirl = true;
                            st.NeedItem = "Goods101:Goods102:Goods103:Goods105:Goods106:Goods107";
                            st.Cloth = "CH_Clothes_01";
                            msData.Add( st.key, st );

                            st = new CharacterTemplate();
                            st.key = "Player:1006";
                            st.Path = "Entity/Prefab/CH_Tortoise";
                            st.IsLocked = true;
                            st.Isgirl = false;
                            st.NeedItem = "Goods101:Goods102:Goods103:Goods105:Goods106:Goods107";
                            st.Cloth = "CH_Clothes_01";
                            msData.Add( st.key, st );

                            // NPC entries reuse the six Player prefabs in the same order. All are
                            // unlocked, all have Isgirl false, and they carry a five-item NeedItem
                            // list and a different Cloth.
                            st = new CharacterTemplate();
                            // NPC numbers mirror the Player numbers, so ('NPC', 1003) and
                            // ('Player', 1003) both resolve to the CH_Dog prefab.
                            st.key = "NPC:1001";
                            st.Path = "Entity/Prefab/CH_Cat";
                            st.IsLocked = false;
                            st.Isgirl = false;
                            st.NeedItem = "Goods001:Goods002:Goods003:Goods004:Goods005";
                            st.Cloth = "CH_Clothes_02";
                            msData.Add( st.key, st );

                            st = new CharacterTemplate();
                            st.key = "NPC:1002";
                            st.Path = "Entity/Prefab/CH_Bunny";
                            st.IsLocked = false;
                            st.Isgirl = false;
                            st.NeedItem = "Goods001:Goods002:Goods003:Goods004:Goods005";
                            st.Cloth = "CH_Clothes_02";
                            msData.Add( st.key, st );

                            st = new CharacterTemplate();
                            st.key = "NPC:1003";
                            st.Path = "Entity/Prefab/CH_Dog";
                            st.IsLocked = false;
                            st.Isgirl = false;
                            st.NeedItem = "Goods001:Goods002:Goods003:Goods004:Goods005";
                            st.Cloth = "CH_Clothes_02";
                            msData.Add( st.key, st );

                            st = new CharacterTemplate();
                            st.key = "NPC:1004";
                            st.Path = "Entity/Prefab/CH_Monkey";
                            st.IsLocked = false;
                            st.Isgirl = false;
                            st.NeedItem = "Goods001:Goods002:Goods003:Goods004:Goods005";
                            st.Cloth = "CH_Clothes_02";
                            msData.Add( st.key, st );

                            st = new CharacterTemplate();
                            st.key = "NPC:1005";
                            st.Path = "Entity/Prefab/CH_Raccon";
                            st.IsLocked = false;
                            st.Isgirl = false;
                            st.NeedItem = "Goods001:Goods002:Goods003:Goods004:Goods005";
                            st.Cloth = "CH_Clothes_02";
                            msData.Add( st.key, st );

                            st = new CharacterTemplate();
                            st.key = "NPC:1006";
                            st.Path = "Entity/Prefab/CH_Tortoise";
                            st.IsLocked = false;
                            st.Isgirl = false;
                            st.NeedItem = "Goods001:Goods002:Goods003:Goods004:Goods005";
                            st.Cloth = "CH_Clothes_02";
                            msData.Add( st.key, st );
                }
                // This is the live cache, so adding or removing entries through it affects every
                // caller.
                return msData;
        }
        /// <summary>
        /// 返回单个数据模板。如果有多主键，则把主键使用：连接起来，在数据表中进行查找
        /// ，得到结果后，生成新的模板返回。如果keys参数和数据模板不能匹配，则返回null
        /// </summary>
        /// <param name="keys">如果有多主键，则把主键使用：分割填入该参数</param>
        /// <returns>新生成的数据模板</returns>
        public static CharacterTemplate Tem( params object[] keys )
        {
                Dic();
                // At least one key is required: keys[0] is read unguarded, so an empty call throws
                // IndexOutOfRangeException.
                System.Text.StringBuilder sb = new System.Text.StringBuilder( keys[0].ToString() );
                if (keys.Length>1)
                for (int i=1;i<keys.Length;i++)
                {
                   // Example: Tem('Player', 1001) builds 'Player:1001', and Tem('Player:1001')
                   // yields the same string because a single argument is used as it is.
                   sb.Append(":").Append(keys[i].ToString());
                }
                CharacterTemplate cb;
                // Returns the stored instance itself, not a copy, or null when the built key is
                // absent, e.g. 'Player:1007'.
                if (msData.TryGetValue(sb.ToString(), out cb))
                {
                        return cb;
                }
                else
                    {
                        return null;
                }
        }
}
/// <summary>
/// 生成文件 MedalTemplate.cs
/// </summary>
public class MedalTemplate
{
        /// <summary>
        /// A single-segment key, from '1001' to '1020'.
        /// </summary>
        public string key;

        /// <summary>
        /// A sprite name; icon numbers do not follow key order, e.g. key 1001 uses pic_award008.
        /// </summary>
        public string Icon;

        /// <summary>
        /// 装备加锁
        /// </summary>
        public bool IsLocked;

        /// <summary>
        /// 价格
        /// </summary>
        public int Price;


        /// <summary>
        /// The same caching rules as CharacterTemplate apply: one shared dictionary, with entries
        /// returned by reference.
        /// </summary>
        protected static Dictionary<string, MedalTemplate> msData = new Dictionary<string, MedalTemplate>();
        protected static bool msIsInit = false;

        /// <summary>
        /// 模糊查找Entity中key项开始相等的项，返回结果的集合
        /// </summary>
        /// <param name="keys"> 查找的Key</param>
        /// <returns> 结果集合</returns> 
        public static List<MedalTemplate> Lis(params object[] keys)
        {
                 Dic();            
                 string head = string.Empty;

                  foreach (object key in keys)
                 {
                         // Medal keys have one segment, so Lis('1001') or Lis(1001) yields just
                         // that medal and Lis('100') yields none.
                         head+=key.ToString()+":";
                 }
                 List<MedalTemplate> result = new List<MedalTemplate>();
                 foreach (KeyValuePair<string, MedalTemplate> kvp in msData)
                 {
                        // The same whole-segment prefix match as CharacterTemplate.Lis.
                        if ((kvp.Key.ToString() + ":").StartsWith(head))
                        {
                                 result.Add(kvp.Value);
                        }
                 }

                 return result;
         }
        /// <summary>
        /// 返回Entity数据集合，集合中key和模板一样，这个集合被做成了静态缓存，所以是全局唯一 
        /// </summary>
        /// <returns> Entity数据集合</returns>
        public static Dictionary<string, MedalTemplate> Dic()
        {
                // The first call fills twenty medals, all unlocked. Prices never fall as the key
                // rises: 5, 5, 10, 10, 15, 15, then 20, 25, 30 and 40 three times each, and 50 for
                // the last two.
                if (!msIsInit)
                {
                      // As in CharacterTemplate, the flag is set before filling and nothing resets
                      // it.
                      msIsInit = true;
                     MedalTemplate st;


                            st = new MedalTemplate();
                            st.key = "1001";
                            st.Icon = "pic_award008";
                            st.IsLocked = false;
                            // Price is a plain int with no currency attached; the cheapest medals
                            // cost 5 and the dearest 50.
                            st.Price = 5;
                            msData.Add( st.key, st );

                            st = new MedalTemplate();
                            st.key = "1002";
                            st.Icon = "pic_award005";
                            st.IsLocked = false;
                            st.Price = 5;
                            msData.Add( st.key, st );

                            st = new MedalTemplate();
                            st.key = "1003";
                            st.Icon = "pic_award001";
                            st.IsLocked = false;
                            st.Price = 10;
                            msData.Add( st.key, st );

                            st = new MedalTemplate();
                            st.key = "1004";
                            st.Icon = "pic_award009";
                            st.IsLocked = false;
                            st.Price = 10;
                            msData.Add( st.key, st );

                            st = new MedalTemplate();
                            st.key = "1005";
                            st.Icon = "pic_award004";
                            st.IsLocked = false;
                            st.Price = 15;
                            msData.Add( st.key, st );

                            st = new MedalTemplate();
                            st.key = "1006";
                            st.Icon = "pic_award010";
                            st.IsLocked = false;
                            st.Price = 15;
                            msData.Add( st.key, st );

                            st = new MedalTemplate();
                            st.key = "1007";
                            st.Icon = "pic_award002";
                            st.IsLocked = false;
                            st.Price = 20;
                            msData.Add( st.key, st );

                            st = new MedalTemplate();
                            st.key = "1008";
                            st.Icon = "pic_award003";
                            st.IsLocked = false;
                            st.Price = 20;
                            msData.Add( st.key, st );

                            st = new MedalTemplate();
                            st.key = "1009";
                            st.Icon = "pic_award006";
                            st.IsLocked = false;
                            st.Price = 20;
                            msData.Add( st.key, st );

                            st = new MedalTemplate();
                            st.key = "1010";
                            st.Icon = "pic_award007";
                            st.IsLocked = false;
                            st.Price = 25;
                            msData.Add( st.key, st );

                            st = new MedalTemplate();
                            st.key = "1011";
                            st.Icon = "pic_award013";
                            st.IsLocked = false;
                            st.Price = 25;
                            msData.Add( st.key, st );

                            st = new MedalTemplate();
                            st.key = "1012";
                            st.Icon = "pic_award011";
                            st.IsLocked = false;
                            st.Price = 25;
                            msData.Add( st.key, st );

                            st = new MedalTemplate();
                            st.key = "1013";
                            st.Icon = "pic_award015";
                            st.IsLocked = false;
                            st.Price = 30;
                            msData.Add( st.key, st );

                            st = new MedalTemplate();
                            st.key = "1014";
                            st.Icon = "pic_award017";
                            st.IsLocked = false;
                            st.Price = 30;
                            msData.Add( st.key, st );

                            st = new MedalTemplate();
                            st.key = "1015";
                            st.Icon = "pic_award012";
                            st.IsLocked = false;
                            st.Price = 30;
                            msData.Add( st.key, st );

                            st = new MedalTemplate();
                            st.key = "1016";
                            st.Icon = "pic_award016";
                            st.IsLocked = false;
                            st.Price = 40;
                            msData.Add( st.key, st );

                            st = new MedalTemplate();
                            st.key = "1017";
                            st.Icon = "pic_award018";
                            st.IsLocked = false;
                            st.Price = 40;
                            msData.Add( st.key, st );

                            st = new MedalTemplate();
                            st.key = "1018";
                            st.Icon = "pic_award014";
                            st.IsLocked = false;
                            st.Price = 40;
                            msData.Add( st.key, st );

                            st = new MedalTemplate();
                            st.key = "1019";
                            st.Icon = "pic_award019";
                            st.IsLocked = false;
                            st.Price = 50;
                            msData.Add( st.key, st );

                            st = new MedalTemplate();
                            st.key = "1020";
                            st.Icon = "pic_award020";
                            st.IsLocked = false;
                            st.Price = 50;
                            msData.Add( st.key, st );
                }
                // This is the live cache, so changes made through this reference reach every
                // caller.
                return msData;
        }
        /// <summary>
        /// 返回单个数据模板。如果有多主键，则把主键使用：连接起来，在数据表中进行查找
        /// ，得到结果后，生成新的模板返回。如果keys参数和数据模板不能匹配，则返回null
        /// </summary>
        /// <param name="keys">如果有多主键，则把主键使用：分割填入该参数</param>
        /// <returns>新生成的数据模板</returns>
        public static MedalTemplate Tem( params object[] keys )
        {
                Dic();
                // Tem(1001) and Tem('1001') both build '1001', since each key goes through
                // ToString.
                System.Text.StringBuilder sb = new System.Text.StringBuilder( keys[0].ToString() );
                if (keys.Length>1)
                for (int i=1;i<keys.Length;i++)
                {
                   sb.Append(":").Append(keys[i].ToString());
                }
                MedalTemplate cb;
                // Null for any key outside 1001 to 1020; otherwise the returned object is the
                // cached entry itself.
                if (msData.TryGetValue(sb.ToString(), out cb))
                {
                        return cb;
                }
                else
                    {
                        return null;
                }
        }
}
