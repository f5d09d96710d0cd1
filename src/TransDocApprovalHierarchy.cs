/*
 * Stores posted documents awaiting approval, together with their approval steps. The sale order,
 * credit memo and expense constructors all end in the general constructor, which sets the first
 * approver and marks the document InProgress and Pending. AddObj inserts the document and then its
 * first step, while UpdateObj and DeleteObj work on a document ID.
 * TransDocApprovalHierarchyDetails holds one step. It is built from an approver's decision to
 * record that decision (UpdateData), or with a next approver to add the following pending step
 * (AddData).
 */
using Newtonsoft.Json;
using SFAWebService.ViewModels;
using System;
using System.Collections.Generic;
using System.Linq;
using WinFormWcfAppDemo;
using static SFAWebService.BusinessLogic;

namespace SFAWebService
{
    /// <summary>
    /// One row per posted document: its type, poster, JSON, first approver, level and stage, state and status.
    /// Adding it also adds its first approval step, pending at that approver.
    /// </summary>
    public class TransDocApprovalHierarchy
    {
        public string ID;
        public string DOCTYPE;
        public string CREATEDBY;
        public string USERID;
        public string DOCNUM;
        public string JSONSTRING;
        public string APPROVERID;
        public string APPROVERNAME;
        public string VERSION;
        public string LEVEL;
        public string STAGE;
        public string DOCUMENTSTATE;
        public string DOCUMENTSTATUS;
        public string TRANSLOGID;
        public string FREETEXT;

        public TransDocApprovalHierarchy() { }

        public TransDocApprovalHierarchy(string id)
        {
            ID = id;
        }

        /// <summary>
        /// JSONSTRING is the whole order serialized. FREETEXT is its payment type, which
        /// GetPendingApproval returns as PaymentMethod.
        /// </summary>
        public TransDocApprovalHierarchy(SaleOrderModel order, ApprovalNameModel approver, string version, string level, string stage)
            : this(order.UserCode, "SO", JsonConvert.SerializeObject(order), approver, version, level, stage, order.DocNum)
        {
            FREETEXT = order.PaymentType;
        }

        /// <summary>
        /// Unlike the sale order, the memo stores its posted JsonString as is, without
        /// re-serializing it.
        /// </summary>
        public TransDocApprovalHierarchy(CreditMemoHeader memo, ApprovalNameModel approver, string version, string level, string stage)
            : this(memo.UserCode, "Credit Memo", memo.JsonString, approver, version, level, stage, memo.DocNum)
        {
            FREETEXT = memo.PaymentType;
        }

        /// <summary>
        /// Parses the expense JSON only to read its user code and document number; the stored JSON
        /// is the text as given.
        /// </summary>
        public TransDocApprovalHierarchy(string expenseJson, ApprovalNameModel approver, string version, string level, string stage)
            : this(JsonConvert.DeserializeObject<TRNSEXPENSESHEADERVM>(expenseJson), expenseJson, approver, version, level, stage) { }

        private TransDocApprovalHierarchy(TRNSEXPENSESHEADERVM claim, string json, ApprovalNameModel approver, string version, string level, string stage)
            : this(claim.UserCode, "Expense", json, approver, version, level, stage, claim.DocNum) { }

        public TransDocApprovalHierarchy(string user, string docType, string json, ApprovalNameModel approver, string version, string level, string stage, string docNo)
        {
            CREATEDBY = user;
            // Both creator and user are set to the poster's code.
            USERID = user;
            DOCTYPE = docType;
            JSONSTRING = json;
            APPROVERID = approver.ApprovalID;
            APPROVERNAME = approver.ApprovalName;
            VERSION = version;
            LEVEL = level;
            STAGE = stage;
            DOCNUM = docNo;
            DOCUMENTSTATE = DocState.InProgress.ToString();
            DOCUMENTSTATUS = DocStatus.Pending.ToString();
        }

        private Dictionary<string, object> SetColumns()
        {
            var all = new Dictionary<string, object>
            {
                { "DOCTYPE", DOCTYPE }, { "CREATEDBY", CREATEDBY }, { "USERID", USERID }, { "DOCNUM", DOCNUM }, { "JSONSTRING", JSONSTRING },
                { "APPROVERID", APPROVERID }, { "APPROVERNAME", APPROVERNAME }, { "VERSION", VERSION }, { "LEVEL", LEVEL }, { "STAGE", STAGE },
                { "DOCUMENTSTATE", DOCUMENTSTATE }, { "DOCUMENTSTATUS", DOCUMENTSTATUS }, { "TRANSLOGID", TRANSLOGID }, { "FREETEXT", FREETEXT }
            };
            // Null members are left out. An insert then gets the columns' database defaults, and
            // an update leaves those columns unchanged, so UpdateObj writes only the members that
            // were set.
            return all.Where(c => c.Value != null).ToDictionary(c => c.Key, c => c.Value);
        }

        public bool AddObj()
        {
            try
            {
                // Insert returns the new ID as text, and that text becomes the first step's FKID.
                ID = new SqlController().Insert("TRANSDOCAPPROVALHIERARCHY", SetColumns());
                // The first step copies the document's approver, JSON and version, and starts as
                // Pending.
                return new TransDocApprovalHierarchyDetails
                {
                    FKID = ID,
                    APPROVERID = APPROVERID,
                    APPROVERNAME = APPROVERNAME,
                    STATUS = DocStatus.Pending.ToString(),
                    JSONSTRING = JSONSTRING,
                    VERSION = VERSION
                }.AddData();
            }
            catch (Exception ex)
            {
                // A failure in either insert is logged under the document type and creator, and
                // reported as false.
                addtoErrorLog(0, ex.Message, "AddObj", DOCTYPE, "Could not add document", CREATEDBY, "");
                return false;
            }
        }

        /// <summary>
        /// Writes the members that were set to the document <paramref name="id"/>.
        /// </summary>
        public bool UpdateObj(string id)
        {
            var set = SetColumns();
            var values = set.Values.ToList();
            // The ID goes last to match the "?" after WHERE. For example, with only DOCUMENTSTATE
            // and DOCUMENTSTATUS set, the values are (state, status, id).
            values.Add(int.Parse(id));
            return new SqlController().Execute("UPDATE \"TRANSDOCAPPROVALHIERARCHY\" SET " + string.Join(", ", set.Keys.Select(k => "\"" + k + "\" = ?")) +
                                               " WHERE \"ID\" = ?", values.ToArray()) > 0;
        }

        public bool DeleteObj(string id)
        {
            var sql = new SqlController();
            // Steps are deleted before the document. A non-numeric id throws before anything is
            // deleted.
            sql.Execute("DELETE FROM \"TRANSDOCAPPROVALHIERARCHYDETAILS\" WHERE \"FKID\" = ?", int.Parse(id));
            return sql.Execute("DELETE FROM \"TRANSDOCAPPROVALHIERARCHY\" WHERE \"ID\" = ?", int.Parse(id)) > 0;
        }
    }

    /// <summary>
    /// One approval step of a document: who it is (or was) pending at, with the decision and the document's JSON.
    /// </summary>
    public class TransDocApprovalHierarchyDetails
    {
        public string FKID;
        public string APPROVERID;
        public string APPROVERNAME;
        public string STATUS;
        public string REMARKS;
        public string JSONSTRING;
        public string VERSION;

        public TransDocApprovalHierarchyDetails() { }

        /// <summary>
        /// The approver's decision (DocStatus) on his step of the document FKID.
        /// </summary>
        public TransDocApprovalHierarchyDetails(ApprovalDocModel doc, string version)
        {
            FKID = doc.FKID;
            APPROVERID = doc.UserCode;
            STATUS = doc.DocStatus;
            REMARKS = doc.Remarks;
            JSONSTRING = doc.JSONSTRING;
            VERSION = version;
        }

        /// <summary>
        /// The next step of the document, pending at <paramref name="next"/>.
        /// </summary>
        public TransDocApprovalHierarchyDetails(ApprovalDocModel doc, ApprovalNameModel next, string version) : this(doc, version)
        {
            // Keeps the decision's document, remarks and JSON, but moves the step to the next
            // approver as Pending.
            APPROVERID = next.ApprovalID;
            APPROVERNAME = next.ApprovalName;
            STATUS = DocStatus.Pending.ToString();
        }

        public bool UpdateData()
        {
            // When the approver has several steps on the document, only the latest one (highest
            // ID) is updated.
            const string step = "SELECT MAX(\"ID\") FROM \"TRANSDOCAPPROVALHIERARCHYDETAILS\" WHERE \"FKID\" = ? AND \"APPROVERID\" = ?";
            // Writes only status, remarks and the update time; APPROVERNAME, JSONSTRING and
            // VERSION are not written.
            return new SqlController().Execute("UPDATE \"TRANSDOCAPPROVALHIERARCHYDETAILS\" SET \"STATUS\" = ?, \"REMARKS\" = ?, \"UPDATEDATE\" = CURRENT_TIMESTAMP" +
                                               " WHERE \"ID\" = (" + step + ")", STATUS, REMARKS, int.Parse(FKID), APPROVERID) > 0;
        }

        public bool AddData()
        {
            // Insert throws when its statement fails, so reaching the return means the insert ran.
            new SqlController().Insert("TRANSDOCAPPROVALHIERARCHYDETAILS", new Dictionary<string, object>
            {
                { "FKID", int.Parse(FKID) }, { "APPROVERID", APPROVERID }, { "APPROVERNAME", APPROVERNAME }, { "STATUS", STATUS },
                { "REMARKS", REMARKS }, { "JSONSTRING", JSONSTRING }, { "VERSION", VERSION }
            });
            return true;
        }
    }
}
