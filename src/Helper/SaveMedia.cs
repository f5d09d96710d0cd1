/*
 * Writes uploaded media to disk under a new GUID file name and returns a path or file name for it.
 * Base64ToUrl and Base64ToUrlWeb both call GetFileExtension to pick an extension from the first
 * five Base64 characters, then decode the text and write the bytes. ByteArrayToImage writes raw
 * bytes as a .jpeg file. Base64ToUrl also makes sure the Media folder and its ExpenseDetail,
 * Errors and SaleOrder subfolders exist, and ByteArrayToImage's SaleOrder path relies on that
 * folder.
 */
using System;
using System.IO;
using System.Web;
using System.Web.Hosting;

namespace SFAWebService.Helper
{
    public class SaveMedia
    {
        /// <summary>
        /// Saves under Media\ExpenseDetail below the application root and returns the path relative
        /// to that root with backslash separators, for example
        /// Media\ExpenseDetail\&lt;guid&gt;.png. The input must hold at least five characters,
        /// because GetFileExtension requires that.
        /// </summary>
        public static string Base64ToUrl(string base64 = "")
        {
            string SavePath = HostingEnvironment.ApplicationPhysicalPath;

            string extsionName = GetFileExtension(base64);
            var filename = Convert.ToString(Guid.NewGuid());
            // If Media is missing, all three subfolders are created at once. Otherwise each
            // subfolder is checked on its own, so a tree with one folder deleted is rebuilt.
            if (!Directory.Exists(SavePath + "Media"))
            {
                Directory.CreateDirectory(SavePath + "Media");
                Directory.CreateDirectory(SavePath + @"Media\ExpenseDetail");
                Directory.CreateDirectory(SavePath + @"Media\Errors");
                Directory.CreateDirectory(SavePath + @"Media\SaleOrder");
            }

            else
            {
                if (!Directory.Exists(SavePath + @"Media\ExpenseDetail"))
                {
                    Directory.CreateDirectory(SavePath + @"Media\ExpenseDetail");
                }

                if (!Directory.Exists(SavePath + @"Media\Errors"))
                {
                    Directory.CreateDirectory(SavePath + @"Media\Errors");
                }
                if (!Directory.Exists(SavePath + @"Media\SaleOrder"))
                {
                    Directory.CreateDirectory(SavePath + @"Media\SaleOrder");
                }
            }
            SavePath = SavePath + @"Media\ExpenseDetail\" + filename + extsionName;
            var SaveURL = @"Media\ExpenseDetail\" + filename + extsionName;
            // Convert.FromBase64String throws FormatException on text that is not valid Base64.
            // WriteAllBytes replaces any file that has the same name.
            File.WriteAllBytes(SavePath, Convert.FromBase64String(base64));
            return SaveURL;
        }

        /// <summary>
        /// Upper-cases the first five characters and compares them with the listed prefixes, so
        /// every case label is upper-case. A prefix that is not listed gives an empty extension,
        /// and the file is then saved as a bare GUID. A string shorter than five characters makes
        /// Substring throw.
        /// </summary>
        public static string GetFileExtension(string base64String)
        {
            var data = base64String.Substring(0, 5);




            switch (data.ToUpper())
            {
                case "IVBOR":
                    return ".png";
                case "/9J/4":
                    return ".jpg";
                case "AAAAF":
                    return ".mp4";
                case "JVBER":
                    return ".pdf";
                case "AAABA":
                    return ".ico";
                case "UMFYI":
                    return ".rar";
                case "E1XYD":
                    return ".rtf";
                case "U1PKC":
                    return ".txt";
                case "MQOWM":
                case "77U/M":
                    return ".srt";
                default:
                    return string.Empty;
            }
        }


        /// <summary>
        /// Writes the bytes unchanged with a .jpeg extension, whatever their format, and returns
        /// the root-relative path. It creates no folder, so Media\SaleOrder must already exist, as
        /// Base64ToUrl ensures.
        /// </summary>
        public static string ByteArrayToImage(byte[] ByteArray)
        {
            var filename = Convert.ToString(Guid.NewGuid());
            var SavePath = HostingEnvironment.ApplicationPhysicalPath;
            SavePath = SavePath + @"Media\SaleOrder\" + filename + ".jpeg";
            var SaveURL = @"Media\SaleOrder\" + filename + ".jpeg";
                      
            using (MemoryStream ms = new MemoryStream(ByteArray))
            {
                // FileMode.Create replaces an existing file that has the same name.
                using (FileStream fs = new FileStream(SavePath,FileMode.Create))
                {
                    ms.WriteTo(fs);
                }
              
            }

            return SaveURL;
        }

        /// <summary>
        /// Saves under Path\Images\Expenses and creates that folder if needed. It returns only the
        /// file name, for example &lt;guid&gt;.jpg, without the folder.
        /// </summary>
        public static string Base64ToUrlWeb(string base64 = "", string Path = "")
        {
            string extsionName = GetFileExtension(base64);
            var filename = Convert.ToString(Guid.NewGuid());
            if (!Directory.Exists(Path + @"\Images\Expenses"))
            {
                Directory.CreateDirectory(Path + @"\Images\Expenses");
            }
            Path = Path + @"\Images\Expenses\" + filename + extsionName;
            var SaveURL = filename + extsionName;
            File.WriteAllBytes(Path, Convert.FromBase64String(base64));
            return SaveURL;
        }
    }
}
