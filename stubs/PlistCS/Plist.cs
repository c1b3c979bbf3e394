// Stand-in for the rest of PlistCS: Plist.readPlist reads a property list (XML, as the game ships it)
// into plain .NET values: List<object>, Dictionary<string, object>, string, int (long when too big
// for int), double, bool, DateTime and byte[]. The parsing is done by the plist-cil package.
using System;
using System.Collections.Generic;
using System.IO;
using Claunia.PropertyList;

namespace PlistCS
{
    public static class Plist
    {
        public static object readPlist(string path)
        {
            return readPlist(File.ReadAllBytes(path));
        }

        public static object readPlist(byte[] data)
        {
            return toValue(PropertyListParser.Parse(data));
        }

        private static object toValue(NSObject node)
        {
            if (node is NSArray)
            {
                List<object> list = new List<object>();
                foreach (NSObject item in (NSArray)node)
                {
                    list.Add(toValue(item));
                }
                return list;
            }
            if (node is NSDictionary)
            {
                Dictionary<string, object> dict = new Dictionary<string, object>();
                foreach (KeyValuePair<string, NSObject> pair in (NSDictionary)node)
                {
                    dict[pair.Key] = toValue(pair.Value);
                }
                return dict;
            }
            if (node is NSString)
            {
                return ((NSString)node).Content;
            }
            if (node is NSNumber)
            {
                NSNumber number = (NSNumber)node;
                if (number.isBoolean())
                {
                    return number.ToBool();
                }
                if (number.isInteger())
                {
                    long value = number.ToLong();
                    if (value >= int.MinValue && value <= int.MaxValue)
                    {
                        return (int)value;
                    }
                    return value;
                }
                return number.ToDouble();
            }
            if (node is NSDate)
            {
                return ((NSDate)node).Date;
            }
            if (node is NSData)
            {
                return ((NSData)node).Bytes;
            }
            throw new NotSupportedException("plist node not supported: " + node.GetType().Name);
        }
    }
}
