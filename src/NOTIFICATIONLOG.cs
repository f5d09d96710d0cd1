/*
 * Represents one push notification sent to a user and stores it in the NOTIFICATIONLOG table.
 * AddData inserts a new row without ISCLICKED or CLICKEDDATE, and it writes failures to
 * BusinessLogic.addtoErrorLog. UpdateData later sets the click flag and CLICKEDDATE on the row
 * whose ID matches. Both return true only when the insert helper answers "1", and false on any
 * exception.
 */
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
                // CREATEDDATE is bound to DateTime.Now at insert time, not to the field value.
                string sql = "insert into [NOTIFICATIONLOG] ([USERCODE],[DEVICEID],[MESSAGE],[TITLE],[ANDROIDVERSION],[CREATEDDATE]) values (?,?,?,?,?,?) ".Replace("[", "\"").Replace("]", "\"");
                string result = new SqlController().InsertExternalHANADB(sql, "NOTIFICATIONLOG", true, USERCODE, DEVICEID, MESSAGE, TITLE, ANDROIDVERSION, DateTime.Now);
                if (result.Equals("1"))
                {
                    return true;
                }
                else
                {
                    // The SQL text is logged, with the helper's reply as the error message.
                    BusinessLogic.addtoErrorLog(0, result, "AddNotificationLog", "Add Notification Log", "Could not process data", USERCODE, sql);
                    return false;
                }
            }
            catch (Exception ex)
            {
                BusinessLogic.addtoErrorLog(0, ex.Message, "AddNotificationLog", "Add Notification Log", "Could not process data", USERCODE, "");
                
                return false;
            }
        }
        public bool UpdateData()
        {
            try
            {
                // ISCLICKED and ID are written into the SQL text, and only CLICKEDDATE is bound as
                // a parameter. For example, ISCLICKED true and ID 42 give: UPDATE
                // "NOTIFICATIONLOG" set "ISCLICKED"=True,"CLICKEDDATE"=? where "ID"='42'.
                string sql = string.Format("UPDATE [NOTIFICATIONLOG] set [ISCLICKED]=" + ISCLICKED.ToString()+",[CLICKEDDATE]=? where [ID]='{0}'", ID).Replace("[", "\"").Replace("]", "\"");
                string result = new SqlController().InsertExternalHANADB(sql, "NOTIFICATIONLOG", true, DateTime.Now);
                if (result.Equals("1"))
                {
                    return true;
                }
                else
                    return false;
            }
            catch (Exception ex)
            {
                return false;
            }
        }
    }
}
