using System;
using System.Collections.Generic;
using System.Data.SqlClient;
using System.IO;
using System.Linq;
using System.Net;
using System.Text;
using System.Text.RegularExpressions;

[assembly: Xunit.TestFramework("SollaDor.Tests.Startup", "SollaDor.Tests")]

namespace SollaDor.Tests
{
    /// <summary>
    /// Runs Site's settings reads before any test can touch System.Web (see Site's first fields).
    /// </summary>
    public class Startup : Xunit.Sdk.XunitTestFramework
    {
        public Startup(Xunit.Abstractions.IMessageSink sink) : base(sink)
        {
            System.Runtime.CompilerServices.RuntimeHelpers.RunClassConstructor(typeof(Site).TypeHandle);
        }
    }

    /// <summary>
    /// A browser on the running site (./run.sh): keeps cookies, follows redirects, posts Web Forms back
    /// with their hidden fields.
    /// </summary>
    public class Site
    {
        public const string Root = "http://127.0.0.1:8080";
        public const string ConnectionString = "Data Source=127.0.0.1,1433;Initial Catalog=SollaDor;User ID=sa;Password=sa;";
        public readonly CookieContainer Cookies = new CookieContainer();

        // Read the connection string and the web request settings before anything touches System.Web's
        // HttpRuntime, which under Mono swaps in the web configuration (no Web.config here) for the rest of the process.
        static readonly string cn = SollaDor.Config.DBConfig.CnString;
        static readonly WebRequest first = WebRequest.Create(Root);
        static readonly ServicePoint point = ServicePointManager.FindServicePoint(new Uri(Root));
        public string Url;
        public int Status;

        public string Get(string path)
        {
            return Send("GET", path, null);
        }

        /// <summary>
        /// Posts the form of the page at path: its hidden fields, then the given fields (a button's name
        /// with its value presses it).
        /// </summary>
        public string PostBack(string path, IDictionary<string, string> fields)
        {
            Dictionary<string, string> form = Hidden(Get(path));
            foreach (KeyValuePair<string, string> f in fields) form[f.Key] = f.Value;
            return Post(path, form);
        }

        public string Post(string path, IDictionary<string, string> form)
        {
            string body = string.Join("&", form.Select(f => Uri.EscapeDataString(f.Key) + "=" + Uri.EscapeDataString(f.Value ?? "")));
            return Send("POST", path, body);
        }

        public static Dictionary<string, string> Hidden(string html)
        {
            Dictionary<string, string> form = new Dictionary<string, string>();
            foreach (Match m in Regex.Matches(html, "<input[^>]*type=\"hidden\"[^>]*>", RegexOptions.IgnoreCase))
            {
                Match name = Regex.Match(m.Value, "name=\"([^\"]*)\"");
                Match value = Regex.Match(m.Value, "value=\"([^\"]*)\"");
                if (name.Success) form[name.Groups[1].Value] = WebUtility.HtmlDecode(value.Groups[1].Value);
            }
            return form;
        }

        string Send(string method, string path, string body)
        {
            HttpWebRequest req = (HttpWebRequest)WebRequest.Create(path.StartsWith("http") ? path : Root + path);
            req.Method = method;
            req.CookieContainer = Cookies;
            req.AllowAutoRedirect = true;
            req.Timeout = 120000;
            if (body != null)
            {
                byte[] data = Encoding.UTF8.GetBytes(body);
                req.ContentType = "application/x-www-form-urlencoded";
                using (Stream s = req.GetRequestStream()) s.Write(data, 0, data.Length);
            }
            HttpWebResponse res;
            try { res = (HttpWebResponse)req.GetResponse(); }
            catch (WebException e) when (e.Response != null) { res = (HttpWebResponse)e.Response; }
            using (res)
            using (StreamReader r = new StreamReader(res.GetResponseStream(), Encoding.UTF8))
            {
                Url = res.ResponseUri.ToString();
                Status = (int)res.StatusCode;
                return r.ReadToEnd();
            }
        }

        /// <summary>
        /// A form from name, value, name, value...
        /// </summary>
        public static Dictionary<string, string> Fields(params string[] kv)
        {
            Dictionary<string, string> d = new Dictionary<string, string>();
            for (int i = 0; i < kv.Length; i += 2) d[kv[i]] = kv[i + 1];
            return d;
        }

        /// <summary>
        /// Scalar as an int (0 for no row).
        /// </summary>
        public static int ScalarInt(string sql, params object[] values)
        {
            return Convert.ToInt32(Scalar(sql, values));
        }

        /// <summary>
        /// First column of the first row of a query on the site's database, values as @p0, @p1...
        /// </summary>
        public static object Scalar(string sql, params object[] values)
        {
            using (SqlConnection cn = new SqlConnection(ConnectionString))
            using (SqlCommand cmd = new SqlCommand(sql, cn))
            {
                for (int i = 0; i < values.Length; i++) cmd.Parameters.AddWithValue("@p" + i, values[i]);
                cn.Open();
                return cmd.ExecuteScalar();
            }
        }

        /// <summary>
        /// A new member with a checked e-mail (province 1, city 7), made through the business layer; gives its id.
        /// </summary>
        public static int NewUser(string name, string password)
        {
            Context();
            string email = name + "@example.com";
            new SollaDor.Home.User().Register(new SollaDor.Model.UserInfo { Email = email, Username = name, Password = password, Province = 1, City = 7 },
                new SollaDor.Model.UserBasicInfo { Sex = 1 });
            Scalar("update NT_User set State=5 where Email=@p0", email);
            return Convert.ToInt32(Scalar("select UserID from NT_User where Email=@p0", email));
        }

        /// <summary>
        /// Makes a member past the first-login profile step (two logins on record, password pass123) and logs
        /// this browser in as it; gives its id.
        /// </summary>
        public int LoginNewMember(string name)
        {
            int id = NewUser(name, "pass123");
            Scalar("update NT_User set LoginTimes=2 where UserID=@p0", id);
            Login(name, "pass123");
            return id;
        }

        /// <summary>
        /// Logs in on the login page with the e-mail made by NewUser; gives the page it lands on.
        /// </summary>
        public string Login(string name, string password)
        {
            return Post("/login.aspx", new Dictionary<string, string> { { "TxtLogEmail", name + "@example.com" }, { "TxtLogPassword", password } });
        }

        /// <summary>
        /// Gives this thread a request from 127.0.0.1, as the business classes read the client's address from it;
        /// call it before calling them.
        /// </summary>
        public static void Context()
        {
            if (System.Web.HttpContext.Current == null)
                System.Web.HttpContext.Current = new System.Web.HttpContext(new System.Web.HttpRequest("", Root + "/", ""), new System.Web.HttpResponse(new StringWriter()));
        }

        static int count;

        /// <summary>
        /// A name no other run used.
        /// </summary>
        public static string Unique(string prefix)
        {
            return prefix + DateTime.Now.ToString("HHmmss") + (++count) + new Random().Next(1000);
        }
    }
}
