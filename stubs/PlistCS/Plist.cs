// Plain stand-in for the PlistCS plug-in: it hands on to the plist-cil package, which reads and writes XML
// property lists. A dict is a Dictionary<string, object>, an array a List<object>, a string a string.
using System.Collections.Generic;
using System.IO;
using Claunia.PropertyList;

namespace PlistCS
{
    public static class Plist
    {
        public static object readPlist(string path)
        {
            return ToPlain(PropertyListParser.Parse(path));
        }

        public static void writeXml(object value, string path)
        {
            PropertyListParser.SaveAsXml(ToPlist(value), new FileInfo(path));
        }

        private static object ToPlain(NSObject value)
        {
            NSDictionary dict = value as NSDictionary;
            if (dict != null)
            {
                Dictionary<string, object> result = new Dictionary<string, object>();
                foreach (KeyValuePair<string, NSObject> pair in dict)
                    result[pair.Key] = ToPlain(pair.Value);
                return result;
            }
            NSArray array = value as NSArray;
            if (array != null)
            {
                List<object> result = new List<object>();
                foreach (NSObject item in array)
                    result.Add(ToPlain(item));
                return result;
            }
            return value.ToObject();
        }

        private static NSObject ToPlist(object value)
        {
            Dictionary<string, object> dict = value as Dictionary<string, object>;
            if (dict != null)
            {
                NSDictionary result = new NSDictionary();
                foreach (KeyValuePair<string, object> pair in dict)
                    result.Add(pair.Key, ToPlist(pair.Value));
                return result;
            }
            List<object> list = value as List<object>;
            if (list != null)
            {
                NSArray result = new NSArray(list.Count);
                for (int i = 0; i < list.Count; i++)
                    result.Add(ToPlist(list[i]));
                return result;
            }
            return NSObject.Wrap(value);
        }
    }
}
