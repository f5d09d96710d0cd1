/*
 * Holds one approval entry for a document and inserts it as a row of the LGAPPROVALS table through
 * SqlController. Callers set the fields, usually with the six-argument constructor, and then call
 * AddData, which reports success as true.
 */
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
                // The brackets become double quotes so that the column names are quoted
                // identifiers. The seven ? placeholders take the values in the order they are
                // passed below.
                string sql = ("insert into " +
               " [LGAPPROVALS] ([DOCID],[DOCTYPE],[APPROVERID],[LEVEL],[REMARKS],[CREATEDATE],[STATUS]) " +
               "values (?,?,?,?,?,?,?) ").Replace("[", "\"").Replace("]", "\"");
                // CREATEDATE is not sent. The row gets DateTime.Today, which is the current date
                // at midnight.
                string result = new SqlController().InsertExternalHANADB(sql, "LGAPPROVALS", false, DOCID, DOCTYPE, APPROVERID, LEVEL, REMARKS, DateTime.Today, STATUS);
                // Only the exact reply "1" counts as success. Any other reply, or an exception,
                // gives false.
                if (result.Equals("1"))
                { return true; }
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
