/*
 * Loads the embedded JSON resource RefrigerantTables.json from the assembly that contains
 * JsonParser and deserializes it into a list of TrimChargeTable with Newtonsoft.Json.
 * GetTrimChargeData calls GetFileStream, which locates the resource by a case-insensitive suffix
 * match and reads it into a string. Read errors are logged and yield an empty string, and
 * deserialization errors are logged and yield null. A lazily created shared instance is offered
 * through Instance, but the constructor is public too.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using ZenreNex.Data.SL;
using Newtonsoft.Json;

namespace ZenreNex.Data
{
	public class JsonParser
	{
        private static JsonParser _instance;
        public static JsonParser Instance
        {
            get
            {
                if (_instance == null)
                {
                    _instance = new JsonParser();
                }
                return _instance;
            }
        }

		private string RefrigerantJson = "RefrigerantTables.json";

        string resourcePrefix;
        public JsonParser()
        {
            resourcePrefix = "ZenreNex.Droid.Data.MockJsons.";
        }

        private string GetEmbeddedResourceString(Assembly assembly, string resourceFileName)
        {
            Stream stream = GetEmbeddedResourceStream(assembly, resourceFileName);
            using (var reader = new StreamReader(stream))
            {
                return reader.ReadToEnd();
            }
        }

        public Stream GetEmbeddedResourceStream(Assembly assembly, string resourceFileName)
        {
            var resources = assembly.GetManifestResourceNames();
            // Matching is by name suffix, ignoring case. For example, "RefrigerantTables.json"
            // matches any manifest name ending in that text, including one ending in
            // "OldRefrigerantTables.json".
            var found = resources.Where(x => x.EndsWith(resourceFileName, StringComparison.OrdinalIgnoreCase)).ToArray();

            if (!found.Any())
                throw new Exception(string.Format("Resource ending with {0} not found.", resourceFileName));

            // More than one suffix match is treated as an error, and the message lists every
            // matching name, one per line.
            if (found.Count() > 1)
                throw new Exception(string.Format("Multiple resources ending with {0} found: {1}{2}", resourceFileName, Environment.NewLine, string.Join(Environment.NewLine, found)));

            return assembly.GetManifestResourceStream(found.Single());
        }

        private string GetFileStream(string fileName)
        {
            string fileData = string.Empty;
            try
            {
				var assembly = Assembly.GetAssembly(typeof(JsonParser));
				fileData = GetEmbeddedResourceString(assembly, fileName);
            }
            catch (Exception ex)
            {
                // Errors are logged and swallowed, so a missing or ambiguous resource reaches the
                // caller as an empty string.
                Logger.LogMsg(LogType.Error, MethodBase.GetCurrentMethod().Name + " " + ex.Message);
            }
            return fileData;
        }

        public List<TrimChargeTable> GetTrimChargeData()
        {
            List<TrimChargeTable> TrimChargeData = null;
            try
            {
                TrimChargeData = JsonConvert.DeserializeObject<List<TrimChargeTable>>(GetFileStream(RefrigerantJson));
            }
            catch(Exception ex)
            {
                Logger.LogMsg(LogType.Error, MethodBase.GetCurrentMethod().Name + " " + ex.Message);
            }
			// Null when deserialization threw, so callers must handle a null list.
			return TrimChargeData;
        }
	}
}
