/*
 * Holds a device's push token for a user code and saves it to the NOTIFICATIONSTORE table. AddData
 * inserts a new row, and UpdateData rewrites matching rows. Both turn any exception into false and
 * return true only when the insert helper answers "1".
 */
using System;

namespace SFAWebService
{
    internal class NOTIFICATIONSTORE
    {
        public int ID;
        public string USERCODE = "";
        public string DEVICEID = "";
        public string TOKEN = "";
        public string ANDROIDVERSION = "";
        public DateTime CREATEDDATE;
        public DateTime UPDATEDDATE;

        public NOTIFICATIONSTORE() { }

        public NOTIFICATIONSTORE(string usercode, string deviceid,string token,string androidVersion)
        {
            USERCODE = usercode;
            DEVICEID = deviceid;
            TOKEN = token;
            ANDROIDVERSION = androidVersion;
            CREATEDDATE = DateTime.Now;
            UPDATEDDATE = DateTime.Now;

        }

        public bool AddData()
        {
            try
            {
                string sql = "insert into [NOTIFICATIONSTORE] ([USERCODE],[DEVICEID],[TOKEN],[ANDROIDVERSION],[CREATEDDATE],[UPDATEDDATE]) values (?,?,?,?,?,?) ".Replace("[", "\"").Replace("]", "\"");
                // The dates come from the fields here, so a caller using the empty constructor
                // must set CREATEDDATE and UPDATEDDATE, or DateTime.MinValue is stored.
                string result = new SqlController().InsertExternalHANADB(sql, "NOTIFICATIONSTORE", true, USERCODE, DEVICEID, TOKEN, ANDROIDVERSION, CREATEDDATE, UPDATEDDATE);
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
        public bool UpdateData()
        {
            try
            {
                // A row matches when either its device id or its user code equals the new one, and
                // both columns are then overwritten. So a user on a new phone updates the row
                // found by user code, and a phone passed to another user updates the row found by
                // device id.
                string sql = "UPDATE [NOTIFICATIONSTORE] set [DEVICEID]=?, [USERCODE]=?,[TOKEN]=?,[ANDROIDVERSION]=?,[UPDATEDDATE]=? where [DEVICEID]=? OR [USERCODE]=?".Replace("[", "\"").Replace("]", "\"");
                string result = new SqlController().InsertExternalHANADB(sql, "NOTIFICATIONSTORE", true, DEVICEID, USERCODE, TOKEN, ANDROIDVERSION, DateTime.Now, DEVICEID, USERCODE);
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
