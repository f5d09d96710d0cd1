using System;
using System.IO;
using System.Web;


namespace Helper
{
    public class ErrorHandler
    {
        public static void errorLog(Exception ex = null, string customMesssage = "")
        {

            string abc = System.Web.Hosting.HostingEnvironment.ApplicationPhysicalPath;
            Directory.CreateDirectory(abc + "Media\\Errors");
            abc += "Media\\Errors\\error.txt";

            if (ex != null)
            {
                System.IO.File.AppendAllText(abc, string.Format("=========={0}=========={1}", DateTime.UtcNow.AddHours(5), Environment.NewLine));
                System.IO.File.AppendAllText(abc, "StacTrace:" + Environment.NewLine + ex.StackTrace + Environment.NewLine);
                System.IO.File.AppendAllText(abc, "Source:" + Environment.NewLine + ex.Source + Environment.NewLine);
                System.IO.File.AppendAllText(abc, "TargetSite:" + Environment.NewLine + ex.TargetSite.Name);
                System.IO.File.AppendAllText(abc, "Message:" + Environment.NewLine + ex.Message + Environment.NewLine);
            }

            if (!string.IsNullOrEmpty(customMesssage))
            {
                System.IO.File.AppendAllText(abc, Environment.NewLine);
                System.IO.File.AppendAllText(abc, customMesssage);
            }
        }

        public static void errorMessageLog(string ex)
        {
            string path = System.Web.Hosting.HostingEnvironment.ApplicationPhysicalPath + "Media\\Errors";
            Directory.CreateDirectory(path);
            path += "\\errormessage.txt";

            System.IO.File.AppendAllText(path, string.Format("=========={0}=========={1}", DateTime.UtcNow.AddHours(5), Environment.NewLine));
            System.IO.File.AppendAllText(path, "StacTrace:" + Environment.NewLine + ex + Environment.NewLine);
        }

    }
}
