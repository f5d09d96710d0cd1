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

        public bool AddData()
        {
            try
            {
                {
                    string body = ("insert into [ERRORLOG] ([DOCID],[ERROR],[FUNCTION],[DOCTYPE],[REMARKS],[USERID],[STATUS],[CREATEDATE],[EVENTDATETIME],[QUERY])" +
                                                " values (?,?,?,?,?,?,?,?,?,?) ").Replace("[", "\"").Replace("]", "\"");
                    SqlController objsql = new SqlController();
                    string q = objsql.InsertExternalHANADB(body, "ERRORLOG", true, DOCID, ERROR, FUNCTION, DOCTYPE, REMARKS, USERID, STATUS, DateTime.Today, EVENTDATETIME, QUERY);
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
