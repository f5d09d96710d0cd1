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
                {
                    {
                        string body = "insert into [NOTIFICATIONSTORE] ([USERCODE],[DEVICEID],[TOKEN],[ANDROIDVERSION],[CREATEDDATE],[UPDATEDDATE]) values (?,?,?,?,?,?) ".Replace("[", "\"").Replace("]", "\"");
                        SqlController objsql = new SqlController();
                        string q = objsql.InsertExternalHANADB(body, "NOTIFICATIONSTORE", true, USERCODE, DEVICEID, TOKEN, ANDROIDVERSION, CREATEDDATE, UPDATEDDATE);
                        if (q.Equals("1"))
                        {
                            return true;
                        }
                        else
                            return false;
                    }
                }
            }
            catch (Exception ex)
            {
                string msg = ex.Message;
                return false;
            }
        }
        public bool UpdateData()
        {
            try
            {
                {
                    string body = "UPDATE [NOTIFICATIONSTORE] set [DEVICEID]=?, [USERCODE]=?,[TOKEN]=?,[ANDROIDVERSION]=?,[UPDATEDDATE]=? where [DEVICEID]=? OR [USERCODE]=?".Replace("[", "\"").Replace("]", "\"");
                    SqlController objsql = new SqlController();
                    string q = objsql.InsertExternalHANADB(body, "NOTIFICATIONSTORE", true, DEVICEID, USERCODE, TOKEN, ANDROIDVERSION, DateTime.Now, DEVICEID, USERCODE);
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
