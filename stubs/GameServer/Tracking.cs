// Stand-in for the tracking server (CpsSdkModel.url in src/CpsKey.cs): OpenApi/event and OpenApi/log.
// Checks "sign" the way CpsSdkModel makes it and keeps the accepted reports in ServerApp.Events.
using System;
using System.Collections.Generic;
using System.Security.Cryptography;
using System.Text;
using Newtonsoft.Json.Linq;

namespace GameServer
{
    static class Tracking
    {
        // The same key CpsSdkModel.appKey holds; it is never sent, only appended before hashing.
        const string AppKey = "YOUR_APP_KEY";

        public static JObject Receive(string path, string body, Dictionary<string, string> formFields)
        {
            var fields = new Dictionary<string, string>();
            if (!string.IsNullOrWhiteSpace(body))
            {
                JObject json;
                try
                {
                    json = JObject.Parse(body);
                }
                catch (Exception)
                {
                    return GameState.Fail("bad json");
                }
                foreach (var p in json.Properties())
                {
                    fields[p.Name] = p.Value.Type == JTokenType.Null ? "" : p.Value.ToString();
                }
            }
            else
            {
                foreach (var kv in formFields)
                {
                    fields[kv.Key] = kv.Value;
                }
            }

            if (!fields.TryGetValue("sign", out string sign) || sign != Sign(fields))
            {
                return GameState.Fail("sign error");
            }
            var saved = new Dictionary<string, string>(fields);
            saved["path"] = path;
            ServerApp.AddEvent(saved);
            return new JObject { ["code"] = 1, ["msg"] = "ok", ["data"] = new JObject() };
        }

        /// <summary>
        /// md5 (lower-case hex) of every value but "sign", ordered by key with the default string
        /// comparer as CpsSdkModel.dataSort does, joined with nothing, followed by the app key.
        /// </summary>
        static string Sign(Dictionary<string, string> fields)
        {
            var keys = new List<string>();
            foreach (var k in fields.Keys)
            {
                if (k != "sign")
                {
                    keys.Add(k);
                }
            }
            keys.Sort();
            var sb = new StringBuilder();
            foreach (var k in keys)
            {
                sb.Append(fields[k]);
            }
            sb.Append(AppKey);
            using (MD5 md5 = MD5.Create())
            {
                // MyMD5 uses Encoding.Default, which is UTF-8 on .NET.
                byte[] hash = md5.ComputeHash(Encoding.UTF8.GetBytes(sb.ToString()));
                var hex = new StringBuilder();
                foreach (byte b in hash)
                {
                    hex.Append(b.ToString("x2"));
                }
                return hex.ToString();
            }
        }
    }
}
