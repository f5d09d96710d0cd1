using System;

namespace SFAWebService
{
    internal class NOTIFICATIONLOG
    {
        public int ID;
        public string USERCODE = "";
        public string DEVICEID = "";
        public string MESSAGE = "";
        public string TITLE = "";
        public string ANDROIDVERSION = "";
        public bool ISCLICKED;
        public DateTime CREATEDDATE;
        public DateTime CLICKEDDATE;

        public NOTIFICATIONLOG() { }

        public NOTIFICATIONLOG(string usercode, string deviceid, string msg, string androidVersion, bool isclicked, string title)
        {
            USERCODE = usercode;
            DEVICEID = deviceid;
            MESSAGE = msg;
            TITLE = title;
            ISCLICKED = isclicked;
            ANDROIDVERSION = androidVersion;
            CREATEDDATE = DateTime.Now;
            CLICKEDDATE = DateTime.Now;

        }

        public bool AddData()
        {
            try
            {
                {
                    string body = "insert into [NOTIFICATIONLOG] ([USERCODE],[DEVICEID],[MESSAGE],[TITLE],[ANDROIDVERSION],[CREATEDDATE]) values (?,?,?,?,?,?) ".Replace("[", "\"").Replace("]", "\"");
                    SqlController objsql = new SqlController();
                    string q = objsql.InsertExternalHANADB(body, "NOTIFICATIONLOG", true, USERCODE, DEVICEID, MESSAGE, TITLE, ANDROIDVERSION, DateTime.Now);
                    if (q.Equals("1"))
                    {
                        return true;
                    }
                    else
                    {
                        BusinessLogic.addtoErrorLog(0, q, "AddNotificationLog", "Add Notification Log", "Could not process data", USERCODE, body);
                        return false;
                    }

                }
            }
            catch (Exception ex)
            {
                string msg = ex.Message;
                BusinessLogic.addtoErrorLog(0, ex.Message, "AddNotificationLog", "Add Notification Log", "Could not process data", USERCODE, "");
                
                return false;
            }
        }
        public bool UpdateData()
        {
            try
            {
                {
                    string body = string.Format("UPDATE [NOTIFICATIONLOG] set [ISCLICKED]=" + ISCLICKED.ToString()+",[CLICKEDDATE]=? where [ID]='{0}'", ID).Replace("[", "\"").Replace("]", "\"");
                    SqlController objsql = new SqlController();
                    string q = objsql.InsertExternalHANADB(body, "NOTIFICATIONLOG", true, DateTime.Now);
                    if (q.Equals("1"))
                    {
                        return true;
                    }
                    else
                        return false;
                }
            }
            catch (Exception ex)
            {
                string msg = ex.Message;
                return false;
            }
        }
    }
}
