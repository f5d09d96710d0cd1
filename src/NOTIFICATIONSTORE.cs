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

        private static string EscapeSql(string value)
        {
            return value == null ? null : value.Replace("'", "''");
        }

        public bool AddData()
        {
            try
            {
                {
                    {
                        string body = string.Format("insert into [NOTIFICATIONSTORE] ([USERCODE],[DEVICEID],[TOKEN],[ANDROIDVERSION],[CREATEDDATE],[UPDATEDDATE]) values ('{0}','{1}','{2}','{3}','{4}','{5}') "
                                                    ,EscapeSql(USERCODE), EscapeSql(DEVICEID), EscapeSql(TOKEN), EscapeSql(ANDROIDVERSION),DateTime.Now.ToShortDateString().ToString(),DateTime.Now.ToShortDateString().ToString()).Replace("[", "\"").Replace("]", "\"");
                        SqlController objsql = new SqlController();
                        string q = objsql.InsertExternalHANADB(body, "NOTIFICATIONSTORE");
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
                    string body = string.Format("UPDATE [NOTIFICATIONSTORE] set [DEVICEID]='"+EscapeSql(DEVICEID)+"', [USERCODE]='"+EscapeSql(USERCODE)+"',[TOKEN]='"+EscapeSql(TOKEN)+"',[ANDROIDVERSION]='"+EscapeSql(ANDROIDVERSION)+"',[UPDATEDDATE]='" + DateTime.Now.ToString() + "' where [DEVICEID]='{1}' OR [USERCODE]='{0}'"
                                                , EscapeSql(USERCODE), EscapeSql(DEVICEID)).Replace("[", "\"").Replace("]", "\"");
                    SqlController objsql = new SqlController();
                    string q = objsql.InsertExternalHANADB(body, "NOTIFICATIONSTORE");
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
