// Stand-in for the app's web API: answers the app's GET calls from the data folder, read anew on each request.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Reflection;
using System.Text;
using System.Text.Json.Nodes;
using System.Threading.Tasks;

namespace ZenreNex.Server
{
    /// <summary>
    /// Data folder: one folder per pid (0 = VRF, 1 = mini-split) holding a JSON array per kind, items in the
    /// app's shapes (announcements, videos, errorcodecategories, errorcodes, documentcategories,
    /// documentsubcategories, documents, quickreferences, quickreferencecontent; a missing file is an empty
    /// list), and files (PDFs, PNG images) served at /files/NAME. Links stored relative ("files/x.pdf") are answered absolute.
    /// </summary>
    public class ApiServer
    {
        public const string BasePath = "/api/v1/GetInformation/";
        static readonly string[] Links = { "DocumentLink", "AnnouncementPdf", "ResourceLink" };
        static readonly Dictionary<string, string> QRKeys = new Dictionary<string, string>
            { ["Onestepcolumn"] = "OneStepColumn", ["Twostepcolumn"] = "TwoStepColumn", ["ImagePdfcolumn"] = "ImageOrPdf" };
        const DateTimeStyles Utc = DateTimeStyles.AssumeUniversal | DateTimeStyles.AdjustToUniversal;

        /// <summary>The project's own data folder (stubs/Server/data).</summary>
        public static string DefaultDataFolder => typeof(ApiServer).Assembly.GetCustomAttributes<AssemblyMetadataAttribute>().First(a => a.Key == "DataFolder").Value;

        HttpListener listener;
        string data;
        public int Port { get; private set; }
        /// <summary>False: GetDataCounts is not answered, so the app's count check does nothing.</summary>
        public bool ServesCounts = true;

        /// <summary>Serves dataFolder (null: DefaultDataFolder) on 127.0.0.1:port (0: a free port); returns the API base URL.</summary>
        public string Start(string dataFolder = null, int port = 0)
        {
            data = Path.GetFullPath(dataFolder ?? DefaultDataFolder);
            // With port 0 the chosen free port can be taken before Start binds it, so up to five
            // failures are retried and the sixth (i = 5) throws; an explicit port throws on its
            // first failure.
            for (int i = 0; ; i++)
            {
                Port = port != 0 ? port : FreePort();
                listener = new HttpListener();
                listener.Prefixes.Add("http://127.0.0.1:" + Port + "/");
                try { listener.Start(); break; }
                catch (HttpListenerException) when (port == 0 && i < 5) { }
            }
            // The loop keeps the listener it was started with, even after Stop or a later Start
            // replaces the field.
            var l = listener;
            Task.Run(() => Loop(l));
            return "http://127.0.0.1:" + Port + BasePath;
        }

        public void Stop()
        {
            listener?.Close();
            listener = null;
        }

        static int FreePort()
        {
            var t = new TcpListener(IPAddress.Loopback, 0);
            t.Start();
            int p = ((IPEndPoint)t.LocalEndpoint).Port;
            t.Stop();
            return p;
        }

        async Task Loop(HttpListener l)
        {
            while (true)
            {
                HttpListenerContext c;
                // GetContextAsync throws once the listener is closed, which ends the loop.
                try { c = await l.GetContextAsync(); } catch { return; }
                // Each request runs on its own task, so a slow file read does not hold up
                // accepting the next.
                _ = Task.Run(() => Handle(c));
            }
        }

        void Handle(HttpListenerContext c)
        {
            var r = c.Response;
            try
            {
                string type = "application/json; charset=utf-8";
                byte[] body = Answer(c.Request, ref type);
                // A null answer means 404 with an empty body.
                r.StatusCode = body == null ? 404 : 200;
                body ??= new byte[0];
                r.ContentType = type;
                r.ContentLength64 = body.Length;
                r.OutputStream.Write(body, 0, body.Length);
            }
            catch (Exception e)
            {
                Console.Error.WriteLine(e.Message);
                // Setting the status can throw once headers have gone out; the error is already
                // logged.
                try { r.StatusCode = 500; } catch { }
            }
            try { r.Close(); } catch { }
        }

        byte[] Answer(HttpListenerRequest q, ref string type)
        {
            string path = q.Url.AbsolutePath.TrimEnd('/'), root = q.Url.GetLeftPart(UriPartial.Authority) + "/";
            if (path.StartsWith("/files/"))
            {
                // 7 is the length of "/files/".
                string name = path.Substring(7), f = Path.Combine(data, "files", name);
                // Only a bare file name is served; a name with folder parts gives 404.
                if (name != Path.GetFileName(name) || !File.Exists(f)) return null;
                // Anything not ending in .png is sent as a PDF.
                type = name.EndsWith(".png") ? "image/png" : "application/pdf";
                return File.ReadAllBytes(f);
            }
            if (!path.StartsWith(BasePath) || !int.TryParse(q.QueryString["pid"], out int pid)) return null;
            string dir = Path.Combine(data, pid.ToString(CultureInfo.InvariantCulture));
            if (!Directory.Exists(dir)) return null;
            string[] seg = path.Substring(BasePath.Length).Split('/');
            // Only QuickReferenceCategories takes a second segment (a quick reference id); any
            // other extra segment gives 404.
            if (seg.Length > (seg[0] == "QuickReferenceCategories" ? 2 : 1)) return null;

            List<JsonObject> Read(string kind)
            {
                string f = Path.Combine(dir, kind + ".json");
                // DeepClone detaches each item from the parsed array, since a node that has a
                // parent cannot be added to the output array.
                return File.Exists(f) ? JsonNode.Parse(File.ReadAllText(f)).AsArray().Select(n => (JsonObject)n.DeepClone()).ToList() : new List<JsonObject>();
            }
            // Items with IsDeleted missing or false are kept.
            List<JsonObject> Live(string kind) => Read(kind).Where(o => o["IsDeleted"]?.GetValue<bool>() != true).ToList();
            JsonArray Out(IEnumerable<JsonObject> items, bool noDate = false)
            {
                var a = new JsonArray();
                foreach (var o in items)
                {
                    o.Remove("ID");
                    if (noDate) o.Remove("UpdatedDate"); // error codes and their categories have no UpdatedDate in the app
                    foreach (var k in Links)
                        if (o[k]?.GetValue<string>() is string s && s != "" && !s.Contains("://")) o[k] = root + s.TrimStart('/');
                    a.Add(o);
                }
                return a;
            }
            // A missing or non-numeric QuickReferenceId throws, which Handle answers with 500.
            int Id(JsonObject o) => (int)o["QuickReferenceId"];

            var res = new JsonObject();
            switch (seg[0])
            {
                case "AnnouncementDetails": res["AnnouncementList"] = Out(Live("announcements")); break;
                case "VideoDetails": res["VideoList"] = Out(Live("videos")); break;
                case "ErrorCodeCategoryDetails": res["ErrorCodeCategoryLists"] = Out(Live("errorcodecategories"), true); break;
                case "ErrorCodeDetailsById":
                    if (!int.TryParse(q.QueryString["CategoryId"], out int cat)) return null;
                    res["ErrorCodeLists"] = Out(Live("errorcodes").Where(o => (int)o["CategoryId"] == cat), true);
                    break;
                case "DocumentSubCategoryDetails": res["DocumentSubCategoryLists"] = Out(Live("documentsubcategories")); break;
                case "DocumentCategoryDetails": res["DocumentCategoryLists"] = Out(Live("documentcategories")); break;
                case "GetAllDocuments": res["AllDocumentList"] = Out(Live("documents")); break;
                case "QuickReferenceCategories" when seg.Length == 1: res["QuickReferenceList"] = Out(Live("quickreferences")); break;
                case "QuickReferenceCategories":
                    // The id is matched as invariant text, so "07" does not find id 7.
                    var qr = Live("quickreferences").FirstOrDefault(o => Id(o).ToString(CultureInfo.InvariantCulture) == seg[1]);
                    // An unknown id or a category without a key in QRKeys gives 404.
                    if (qr == null || !QRKeys.TryGetValue((string)qr["QuickReferenceCategory"], out string key)) return null;
                    // Content rows are read with Read, so rows marked IsDeleted are sent as well.
                    res[key] = Out(Read("quickreferencecontent").Where(o => Id(o) == Id(qr)));
                    break;
                case "LastTimeSync":
                    string ts = q.QueryString["timestamp"];
                    // The app's "MM/dd/yyyy hh:mm:ss tt" form is tried first, then the current
                    // culture; both are taken as UTC. A missing or unparseable timestamp gives
                    // 404.
                    if (ts == null || !DateTime.TryParseExact(ts, "MM/dd/yyyy hh:mm:ss tt", CultureInfo.InvariantCulture, Utc, out DateTime t)
                        && !DateTime.TryParse(ts, CultureInfo.CurrentCulture, Utc, out t)) return null;
                    // Strictly later than the timestamp; an item without a parseable UpdatedDate
                    // never counts as changed.
                    bool After(JsonObject o) => DateTime.TryParse((string)o["UpdatedDate"], CultureInfo.InvariantCulture, Utc, out DateTime d) && d > t;
                    // Read, not Live: items marked IsDeleted are sent too.
                    List<JsonObject> Changed(string kind) => Read(kind).Where(After).ToList();
                    var content = Read("quickreferencecontent");
                    res["AnnouncementList"] = Out(Changed("announcements"));
                    res["DocumentList"] = Out(Changed("documents"));
                    res["ErrorCodeList"] = Out(Changed("errorcodes"), true);
                    res["VideoList"] = Out(Changed("videos"));
                    // A quick reference is sent when it changed or any of its content rows
                    // changed.
                    res["QuickreferenceList"] = Out(Read("quickreferences").Where(o => After(o) || content.Any(x => Id(x) == Id(o) && After(x))));
                    res["ErrorCodeCategoryList"] = Out(Changed("errorcodecategories"), true);
                    res["DocumentCategoryList"] = Out(Changed("documentcategories"));
                    res["DocumentSubCategoryList"] = Out(Changed("documentsubcategories"));
                    break;
                // With ServesCounts false this falls through to default and gives 404.
                case "GetDataCounts" when ServesCounts:
                    // What the app holds after a full load: error codes are fetched per stored category, and
                    // each quick reference's content rows are fetched by its id under its kind.
                    var cats = Live("errorcodecategories");
                    var qrs = Live("quickreferences");
                    var rows = Read("quickreferencecontent");
                    // Example: two live Onestepcolumn entries with 3 and 2 content rows give 5;
                    // content rows marked IsDeleted still count.
                    int Rows(string kind) => qrs.Where(o => (string)o["QuickReferenceCategory"] == kind).Sum(o => rows.Count(x => Id(x) == Id(o)));
                    // Error codes whose category is deleted or absent are left out, as the app
                    // never fetches them.
                    res["ErrocodeCount"] = Live("errorcodes").Count(o => cats.Any(c => (int)c["CategoryId"] == (int)o["CategoryId"]));
                    res["ErrorCodeCategoryCount"] = cats.Count;
                    res["DocumentsCount"] = Live("documents").Count;
                    res["DocumentsCategoriesCount"] = Live("documentcategories").Count;
                    res["DocumentsSubCategoriesCount"] = Live("documentsubcategories").Count;
                    res["AnnouncementCount"] = Live("announcements").Count;
                    res["OneColumnCount"] = Rows("Onestepcolumn");
                    res["TwoColumnCount"] = Rows("Twostepcolumn");
                    res["VideoCount"] = Live("videos").Count;
                    res["QuickReferenceDocCount"] = Rows("ImagePdfcolumn");
                    res["QuickReferenceCategoryCount"] = qrs.Count;
                    break;
                default: return null;
            }
            return Encoding.UTF8.GetBytes(res.ToJsonString());
        }
    }
}
