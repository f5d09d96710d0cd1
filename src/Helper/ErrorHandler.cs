/*
 * Appends diagnostic text to files under Media\Errors in the application's physical folder,
 * creating that folder first. errorLog writes an exception's details and an optional extra message
 * to error.txt. errorMessageLog writes one given string to errormessage.txt. Each exception entry
 * and each errorMessageLog entry starts with a banner stamped at UTC plus five hours.
 */
using System;
using System.IO;
using System.Web;


namespace Helper
{
    public class ErrorHandler
    {
        public static void errorLog(Exception ex = null, string customMessage = "")
        {

            string path = System.Web.Hosting.HostingEnvironment.ApplicationPhysicalPath;
            // CreateDirectory does nothing when the folder already exists, so it is safe to call
            // on every call. It runs even when there turns out to be nothing to write.
            Directory.CreateDirectory(path + "Media\\Errors");
            path += "Media\\Errors\\error.txt";

            if (ex != null)
            {
                System.IO.File.AppendAllText(path, string.Format("=========={0}=========={1}", DateTime.UtcNow.AddHours(5), Environment.NewLine));
                System.IO.File.AppendAllText(path, "StacTrace:" + Environment.NewLine + ex.StackTrace + Environment.NewLine);
                System.IO.File.AppendAllText(path, "Source:" + Environment.NewLine + ex.Source + Environment.NewLine);
                System.IO.File.AppendAllText(path, "TargetSite:" + Environment.NewLine + ex.TargetSite.Name);
                System.IO.File.AppendAllText(path, "Message:" + Environment.NewLine + ex.Message + Environment.NewLine);
            }

            // The custom text follows a line break. It is written alone when ex is null, and then
            // it carries no timestamp banner.
            if (!string.IsNullOrEmpty(customMessage))
            {
                System.IO.File.AppendAllText(path, Environment.NewLine);
                System.IO.File.AppendAllText(path, customMessage);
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
