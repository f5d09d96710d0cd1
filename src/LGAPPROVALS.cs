using System;

namespace SFAWebService
{
    class LGAPPROVALS
    {
        public int ID;
        public string DOCID = "";
        public string DOCTYPE = "";
        public string APPROVERID = "";
        public string LEVEL = "";
        public string REMARKS = "";
        public DateTime CREATEDATE;
        public string STATUS = "";

        public LGAPPROVALS()
        { }

        public LGAPPROVALS(string docId, string docType, string approver, string level, string remarks, string status)
        {
            DOCID = docId;
            DOCTYPE = docType;
            APPROVERID = approver;
            LEVEL = level;
            REMARKS = remarks;
            STATUS = status;
            CREATEDATE = DateTime.Now;
        }

        public bool AddData()
        {
            try
            {
                string QueryS = ("insert into " +
               " [LGAPPROVALS] ([DOCID],[DOCTYPE],[APPROVERID],[LEVEL],[REMARKS],[CREATEDATE],[STATUS]) " +
               "values (?,?,?,?,?,?,?) ").Replace("[", "\"").Replace("]", "\"");
                string s = new SqlController().InsertExternalHANADB(QueryS, "LGAPPROVALS", false, DOCID, DOCTYPE, APPROVERID, LEVEL, REMARKS, DateTime.Today, STATUS);
                if (s.Equals("1"))
                { return true; }
                else
                    return false;
            }
            catch (Exception val)
            {
                string tp = val.Message;
                return false;

            }
        }

    }

}
