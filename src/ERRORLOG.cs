/*
 * Builds an error record in memory and writes it as one row of the ERRORLOG table through
 * SqlController.InsertExternalHANADB. The full constructor fills every field and marks STATUS as
 * "Exist". AddData then inserts the fields as positional ? parameters and reports success as a
 * bool instead of throwing.
 */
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
                // Brackets are swapped for double quotes to give quoted identifiers, so [DOCID]
                // becomes "DOCID". The ten values passed below bind to the ? marks in column
                // order.
                string sql = ("insert into [ERRORLOG] ([DOCID],[ERROR],[FUNCTION],[DOCTYPE],[REMARKS],[USERID],[STATUS],[CREATEDATE],[EVENTDATETIME],[QUERY])" +
                                        " values (?,?,?,?,?,?,?,?,?,?) ").Replace("[", "\"").Replace("]", "\"");
                // CREATEDATE is stored as DateTime.Today, the current date at midnight, not the
                // time held in the field. Only a reply of exactly "1" counts as success.
                string result = new SqlController().InsertExternalHANADB(sql, "ERRORLOG", true, DOCID, ERROR, FUNCTION, DOCTYPE, REMARKS, USERID, STATUS, DateTime.Today, EVENTDATETIME, QUERY);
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
