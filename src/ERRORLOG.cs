using System;

namespace SFAWebService
{
    internal class ERRORLOG
    {
        public DateTime CREATEDATE;
        public string EVENTDATETIME;
        public string DOCID = "";
        public string ERROR = "";
        public string FUNCTION = "";
        public string DOCTYPE = "";
        public string REMARKS = "";
        public string USERID = "";
        public string STATUS = "";
        public string QUERY = "";

        public ERRORLOG() { }

        public ERRORLOG(int iD, string error, string function, string doctype, string remarks, string user, string eventd,string query)
        {
            DOCID = Convert.ToString(iD);
            ERROR = error;
            FUNCTION = function;
            DOCTYPE = doctype;
            REMARKS = remarks;
            USERID = user;
            STATUS = "Exist";
            CREATEDATE = DateTime.Now;
            EVENTDATETIME = eventd;
            QUERY = query;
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
                    string body = string.Format("insert into [ERRORLOG] ([DOCID],[ERROR],[FUNCTION],[DOCTYPE],[REMARKS],[USERID],[STATUS],[CREATEDATE],[EVENTDATETIME],[QUERY])" +
                                                " values ('{0}','{1}','{2}','{3}','{4}','{5}','{6}',TO_DATE('{7}','MM/dd/yyyy'),'{8}','{9}') ", EscapeSql(DOCID), EscapeSql(ERROR), EscapeSql(FUNCTION), EscapeSql(DOCTYPE), EscapeSql(REMARKS), EscapeSql(USERID), EscapeSql(STATUS), DateTime.Now.ToShortDateString(), EscapeSql(EVENTDATETIME), EscapeSql(QUERY)).Replace("[", "\"").Replace("]", "\"");
                    SqlController objsql = new SqlController();
                    string q = objsql.InsertExternalHANADB(body, "ERRORLOG");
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
