using Newtonsoft.Json.Linq;
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.Odbc;
using System.Diagnostics;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Net.Http;
using System.Text;
using System.Threading;
using System.Xml.Linq;
using Xunit;

namespace SFAWebService.Tests
{
    [CollectionDefinition("service")]
    public class ServiceCollection : ICollectionFixture<Service> { }

    /// <summary>
    /// Starts the service as the README does (start.sh), once for all tests, and reaches it, its database and the
    /// Firebase stand-in as the app and the ERP would.
    /// </summary>
    public class Service
    {
        public static readonly string Root = FindRoot();
        public static readonly string WebConfig = Path.Combine(Root, "src", "Web.config");
        private static readonly HttpClient http = new HttpClient { Timeout = TimeSpan.FromMinutes(3) };
        private static int lastCode = new Random().Next(100000, 900000) * 1000;

        public Service()
        {
            var log = Path.Combine(Root, ".run", "start.log");
            Directory.CreateDirectory(Path.GetDirectoryName(log));
            var start = Process.Start(new ProcessStartInfo("bash", $"-c '\"{Root}/start.sh\" > \"{log}\" 2>&1'") { UseShellExecute = false });
            start.WaitForExit();
            if (start.ExitCode != 0)
                throw new Exception(File.ReadAllText(log));
        }

        private static string FindRoot()
        {
            var dir = AppDomain.CurrentDomain.BaseDirectory;
            while (!File.Exists(Path.Combine(dir, "start.sh")))
                dir = Path.GetDirectoryName(dir.TrimEnd('/'));
            return dir;
        }

        /// <summary>Today's token, as Service1.getBase64 makes it.</summary>
        public static string Token => Convert.ToBase64String(Encoding.UTF8.GetBytes($"{DateTime.Now.Year}/{DateTime.Now.Month}/{DateTime.Now.Day}"));

        /// <summary>A form POST to a web method, each member of <paramref name="args"/> a parameter; the answer's text.</summary>
        public static string Call(string method, object args)
        {
            var form = args.GetType().GetProperties()
                .Select(p => new KeyValuePair<string, string>(p.Name, Convert.ToString(p.GetValue(args), CultureInfo.InvariantCulture)));
            return http.PostAsync("http://127.0.0.1:8080/Service1.asmx/" + method, new FormUrlEncodedContent(form)).Result.Content.ReadAsStringAsync().Result;
        }

        public static JArray List(string method, object args) => JArray.Parse(Call(method, args));

        /// <summary>A new user code, numeric as the service's int.Parse needs, not used by any earlier run.</summary>
        public static string NewCode() => Interlocked.Increment(ref lastCode).ToString();

        private static readonly string connection = XDocument.Load(WebConfig).Descendants("add")
            .First(e => (string)e.Attribute("name") == "con").Attribute("connectionString").Value;

        public static DataTable Db(string sql, params object[] values)
        {
            using (var cn = new OdbcConnection(connection))
            using (var cmd = new OdbcCommand(sql, cn))
            {
                cn.Open();
                foreach (var value in values)
                    cmd.Parameters.AddWithValue("?", value ?? DBNull.Value);
                var table = new DataTable();
                new OdbcDataAdapter(cmd).Fill(table);
                return table;
            }
        }

        public static string DbValue(string sql, params object[] values)
        {
            var table = Db(sql, values);
            return table.Rows.Count == 0 ? null : Convert.ToString(table.Rows[0][0]);
        }

        /// <summary>A user with a device token "tok-CODE".</summary>
        public static string User(string designation, string manager = null, string territory = "5", string department = "1", string type = "E", bool active = true)
        {
            var code = NewCode();
            Db("INSERT INTO \"USERS\" VALUES (?, ?, ?, ?, ?, ?, ?, ?, ?, ?)", code, "user" + code, "pw" + code, "Name " + code, type, designation, manager, territory, department, active);
            Db("INSERT INTO \"NOTIFICATIONSTORE\" (\"USERCODE\", \"DEVICEID\", \"TOKEN\") VALUES (?, ?, ?)", code, "dev" + code, "tok-" + code);
            return code;
        }

        /// <summary>A dealer (user type D) in a business partner record, with its area leader and branch.</summary>
        public static string Dealer(string areaLeader, int branch)
        {
            var code = User(null, type: "D");
            Db("INSERT INTO \"BUSINESSPARTNER\" (\"CARDCODE\", \"CARDNAME\", \"BRANCH\", \"ALID\") VALUES (?, ?, ?, ?)", code, "Dealer " + code, branch, areaLeader);
            return code;
        }

        public static void Supervisor(string docType, string department, string approver, int level = 1)
        {
            Db("INSERT INTO \"SUPERVISOR\" VALUES (?, ?, ?, ?)", docType, department, approver, level);
        }

        /// <summary>A new department name, so that supervisors set up by one test don't serve another.</summary>
        public static string NewDepartment() => "dep" + NewCode();

        public static string PostDoc(string doctype, string user, string input, string userType = "E")
        {
            return Call("Post_Doc", new { input, CompanyName = "E", SapUserID = user, Doctype = doctype, DocNum = "", Token, UserType = userType, AndroidVersion = "1" });
        }

        public static JArray Pending(string approver)
        {
            return List("GetApprovalPendingDocument", new { UserCode = approver, DbEngine = "HANA", Token, CompanyName = "E" });
        }

        /// <summary>The approver's decision on the one document pending at him, sent back as the app does.</summary>
        public static string Decide(string approver, string docType, string status, Func<string, string> escape = null)
        {
            var step = (JObject)Pending(approver).Single();
            step["DocStatus"] = status;
            step["Remarks"] = status + " by " + approver;
            var input = step.ToString(Newtonsoft.Json.Formatting.None);
            return Call("Post_ApprovalDoc", new { input = escape == null ? input : escape(input), CompanyName = "E", SapUserID = approver, Token, AndroidVersion = "1", DocType = docType });
        }

        /// <summary>The pushes the Firebase stand-in took for the user's device.</summary>
        public static List<JToken> Pushes(string user)
        {
            return JArray.Parse(http.GetStringAsync("http://127.0.0.1:8092/pushes").Result).Where(p => (string)p["to"] == "tok-" + user).ToList();
        }

        /// <summary>A 12x12 PNG image, base64-encoded as the app sends images.</summary>
        public const string Png = "iVBORw0KGgoAAAANSUhEUgAAAAwAAAAMCAIAAADZF8uwAAABx0lEQVR42gG8AUP+AKVNyhglMLsdbRMs3tYjey7ZHj9yH8sZcRdElNZJPJ1cNGC+MQAgHmn+2qDu6LmZf1x8KZn9r+WTJTzWVK9N+tcUJ6Cus/7pIy8AivIhH57kkcWxC+y1Vjv8Hm+TQn7LyP4pVeXNjkbcjtS3wnZNACpaTXZ3BvhdhpACSta9o0Ab6cjLzMk19s0fYSJq4VM4rho0AABNM7oNJGrATIGxuvI+O/nu9fefK0k0r4f1UgtpuUsNmC6Fu1UAtnKocmN6zXRm/LYODo/xhGOw5LK6KXA0dPBkrGj3APWwKz3GAGb0W96qLMrtzStRV0EOTe5K8rNPQwoHNEfeY2wOgGyVe6aE1gBDH7Xq10JNCeFdAkxYSPI9H6b3Nh1/YY0VMucOIOKmZo3n9H4AhGflRtU+yOKhJXvbJWybPk+7SYFG73Awy/lTclLczq3XZLajAC+7Ca3q4QnEqZcgOXU1K4eLFFyKQtiEz0z9py2OHV3ZJYkILQCFKnEihz7oBa3ViUIWejhShhlcZ5+caZTkW4qxCYASBwlh830A5Dbd/cmdbnWvZUfPsRtCBySC3FMcK8OQfJYX615QieQBhrqoqnLSr+FIv5IAAAAASUVORK5CYII=";

        /// <summary>A branch with a default warehouse.</summary>
        public static int Branch()
        {
            var id = int.Parse(NewCode());
            Db("INSERT INTO \"BRANCH\" VALUES (?, ?, ?)", id, "Branch " + id, "WH" + id);
            return id;
        }

        /// <summary>Sets an appSetting in Web.config and waits until the host has restarted with it.</summary>
        public static void AppSetting(string key, string value) =>
            EditWebConfig(config => System.Text.RegularExpressions.Regex.Replace(config, "(key=\"" + key + "\" value=\")[^\"]*", "${1}" + value));

        /// <summary>Rewrites Web.config and waits until the host has restarted with it.</summary>
        public static void EditWebConfig(Func<string, string> edit)
        {
            var config = File.ReadAllText(WebConfig);
            var changed = edit(config);
            if (changed == config)
                return;
            File.WriteAllText(WebConfig, changed);
            Thread.Sleep(3000);
            Call("CheckConnection", new { name = "x", DbEngine = "HANA", Token, CompanyName = "E" });
        }
    }
}
