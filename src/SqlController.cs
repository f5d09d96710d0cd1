/*
 * Runs the service's database reads and writes through a few ODBC helpers. Query fills a DataTable
 * and Execute runs a statement; both open a fresh connection through Command, which binds the
 * values to the "?" marks in order. Rows turns a result into JSON, Scalar takes its first cell,
 * and Page/PageOf build ID-keyed pages: the caller passes the last ID it holds and a row limit.
 * The public methods are lookups and updates on users, approvers, approval documents, leaves,
 * notifications and master data, returning JSON text, a single value or an ApprovalNameModel.
 */
using Newtonsoft.Json;
using SFAWebService.Model;
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.Odbc;
using System.Linq;
using System.Web.Configuration;
using WinFormWcfAppDemo;

namespace SFAWebService
{
    /// <summary>
    /// The data layer: every read and write of the service, over ODBC on the connection string "con".
    /// Web methods write the JSON that the reads return straight to the response.
    /// </summary>
    public class SqlController
    {
        /// <summary>
        /// Read when the controller is built; a missing "con" entry makes the ToString call throw,
        /// so construction fails before any query runs.
        /// </summary>
        private readonly string con = WebConfigurationManager.ConnectionStrings["con"].ToString();

        /// <summary>
        /// Shared tail of the pending-approval queries. A step counts only while it is Pending at
        /// this approver and its document is still InProgress, so GetPendingApproval and
        /// GetApprovalCount read the same rows. The single "?" is the approver's user code.
        /// </summary>
        private const string PendingSteps = " FROM \"TRANSDOCAPPROVALHIERARCHYDETAILS\" d JOIN \"TRANSDOCAPPROVALHIERARCHY\" h ON h.\"ID\" = d.\"FKID\"" +
                                            " WHERE d.\"APPROVERID\" = ? AND d.\"STATUS\" = 'Pending' AND h.\"DOCUMENTSTATE\" = 'InProgress'";

        #region Core

        /// <summary>
        /// Connection and command are disposed on return, so only the filled DataTable outlives the
        /// call.
        /// </summary>
        public DataTable Query(string sql, params object[] values)
        {
            using (var cn = new OdbcConnection(con))
            using (var cmd = Command(cn, sql, values))
            {
                var table = new DataTable();
                new OdbcDataAdapter(cmd).Fill(table);
                return table;
            }
        }

        /// <summary>
        /// Returns the affected row count; UpdateObj, DeleteObj and UpdateData read "&gt; 0" as
        /// success.
        /// </summary>
        public int Execute(string sql, params object[] values)
        {
            using (var cn = new OdbcConnection(con))
            using (var cmd = Command(cn, sql, values))
            {
                return cmd.ExecuteNonQuery();
            }
        }

        /// <summary>
        /// Opens the connection before building the command, so Query and Execute get a live
        /// command. ODBC parameters are positional: the "?" name is ignored, and values bind to the
        /// marks left to right, so their order must match the marks in sql. A null is bound as
        /// DBNull so it reaches the database as NULL.
        /// </summary>
        private static OdbcCommand Command(OdbcConnection cn, string sql, object[] values)
        {
            cn.Open();
            var cmd = new OdbcCommand(sql, cn);
            foreach (var value in values)
            {
                cmd.Parameters.AddWithValue("?", value ?? DBNull.Value);
            }
            return cmd;
        }

        /// <summary>
        /// Inserts a row of the named columns and returns the table's highest ID, the ID of that row.
        /// </summary>
        public string Insert(string table, IDictionary<string, object> columns)
        {
            // Column names are quoted as given and each value gets a "?" mark. A Dictionary's Keys
            // and Values enumerate in matching order, so each value lands in its column. For
            // example, {A: 1, B: "x"} gives INSERT INTO "T" ("A", "B") VALUES (?, ?) bound to 1,
            // "x".
            Execute("INSERT INTO \"" + table + "\" (\"" + string.Join("\", \"", columns.Keys) + "\") VALUES (" +
                    string.Join(", ", columns.Keys.Select(k => "?")) + ")", columns.Values.ToArray());
            // The returned ID is read back as MAX(ID) in a separate query after the insert.
            return GetMaxIDFromExternalHANATable(table);
        }

        private string Rows(string sql, params object[] values)
        {
            // A DataTable serializes as a JSON array with one object per row keyed by column name;
            // no rows gives "[]".
            return JsonConvert.SerializeObject(Query(sql, values));
        }

        private string Scalar(string sql, params object[] values)
        {
            var table = Query(sql, values);
            // Returns "" when there are no rows. Convert.ToString of a DBNull cell is also "", so
            // a NULL result, such as MAX over an empty table, reads as "" too.
            return table.Rows.Count == 0 ? "" : Convert.ToString(table.Rows[0][0]);
        }

        private static int Number(string value)
        {
            // Empty, null or non-numeric text becomes 0. So a where of "" starts a page at ID > 0,
            // the beginning of the table.
            return int.TryParse(value, out int n) ? n : 0;
        }

        /// <summary>
        /// Rows of a table with an ID above <paramref name="where"/>, at most <paramref name="top"/> of them (all when top is
        /// not a number), in ID order; <paramref name="filter"/> adds conditions on its own values.
        /// </summary>
        private string Page(string table, string top, string where, string filter = "", params object[] values)
        {
            return PageOf("*", table, top, where, filter, values);
        }

        private string PageOf(string columns, string table, string top, string where, string filter, params object[] values)
        {
            // Parameter order follows the SQL: the ID cursor, then the filter's values, then the
            // limit. For example, where "120", top "50" and filter "AND "USERCODE" = ?" with "u1"
            // bind 120, "u1", 50, giving up to 50 rows with ID above 120.
            var all = new List<object> { Number(where) };
            all.AddRange(values);
            // A top that is not a number, such as "", means no practical limit: int.MaxValue rows.
            all.Add(int.TryParse(top, out int n) ? n : int.MaxValue);
            // Columns, table and filter are spliced into the text, and only values are bound.
            // Ordering by ID makes the last returned ID the cursor for the next page.
            return Rows("SELECT " + columns + " FROM \"" + table + "\" WHERE \"ID\" > ? " + filter + " ORDER BY \"ID\" LIMIT ?", all.ToArray());
        }

        private ApprovalNameModel Approver(string sql, params object[] values)
        {
            // Takes the first row's first two columns as approver ID and name. Returns null when
            // there is no row, which GetSupervisorFieldActivity replaces with an empty model.
            var table = Query(sql, values);
            if (table.Rows.Count == 0)
                return null;
            return new ApprovalNameModel { ApprovalID = Convert.ToString(table.Rows[0][0]), ApprovalName = Convert.ToString(table.Rows[0][1]) };
        }

        private static bool IsDealer(string userType)
        {
            // Upper-cases the type and compares it with "D"; null counts as not a dealer. This
            // split decides whether partner data is filtered by the user's own CARDCODE or by
            // ALID.
            return (userType ?? "").ToUpper().Equals("D");
        }

        #endregion

        #region Generic

        /// <summary>
        /// Reports the outcome as text: "1" on success, otherwise the exception message, so callers
        /// compare the result with "1". The table name only labels the log entry, and logError =
        /// false skips logging. Because values follows logError, passing values positionally also
        /// requires passing logError.
        /// </summary>
        public string InsertExternalHANADB(string sql, string table, bool logError = true, params object[] values)
        {
            try
            {
                Execute(sql, values);
                return "1";
            }
            catch (Exception ex)
            {
                if (logError)
                    global::Helper.ErrorHandler.errorLog(ex, table + ": " + sql);
                return ex.Message;
            }
        }

        public string GetMaxIDFromExternalHANATable(string table)
        {
            // Returns "" for an empty table: MAX gives NULL and Scalar turns it into "".
            return Scalar("SELECT MAX(\"ID\") FROM \"" + table + "\"");
        }

        public string GetMaxIDHana()
        {
            return GetMaxIDFromExternalHANATable("TRANSDOCAPPROVALHIERARCHY");
        }

        /// <summary>
        /// Runs the caller's query in a read-only transaction, rolled back after it: it reads, it changes nothing.
        /// </summary>
        public string GetResult(string Q)
        {
            using (var cn = new OdbcConnection(con))
            {
                cn.Open();
                using (var tx = cn.BeginTransaction())
                {
                    // Runs first, inside the same transaction, so the caller's query that follows
                    // runs in a read-only transaction.
                    new OdbcCommand("SET TRANSACTION READ ONLY", cn, tx).ExecuteNonQuery();
                    var table = new DataTable();
                    new OdbcDataAdapter(new OdbcCommand(Q, cn, tx)).Fill(table);
                    return JsonConvert.SerializeObject(table);
                }
            }
        }

        #endregion

        #region Users and approvers

        public bool CheckUserActive(string userId, string userType)
        {
            var table = Query("SELECT \"USERTYPE\" FROM \"USERS\" WHERE \"USERCODE\" = ? AND \"ACTIVE\" = TRUE", userId);
            // True only for an active user whose stored type falls on the same dealer/non-dealer
            // side as the asked type. For example, stored "D" with asked "d" is true, and stored
            // "E" with asked "S" is also true because both are non-dealers. Unknown or inactive
            // users give false.
            return table.Rows.Count > 0 && IsDealer(Convert.ToString(table.Rows[0][0])) == IsDealer(userType);
        }

        public string GetUserDesignation(string userId)
        {
            return Scalar("SELECT \"DESIGNATION\" FROM \"USERS\" WHERE \"USERCODE\" = ?", userId);
        }

        public ApprovalNameModel EmpNextManager(string userId)
        {
            // Self-join on USERS: the user's MANAGERID row supplies the manager's code and name.
            // Returns null when the user or the manager row is missing.
            return Approver("SELECT m.\"USERCODE\", m.\"NAME\" FROM \"USERS\" u JOIN \"USERS\" m ON m.\"USERCODE\" = u.\"MANAGERID\" WHERE u.\"USERCODE\" = ?", userId);
        }

        public ApprovalNameModel getALOfDealor(string code)
        {
            // The user named by the partner's ALID; null when the partner or that user is missing.
            return Approver("SELECT u.\"USERCODE\", u.\"NAME\" FROM \"BUSINESSPARTNER\" b JOIN \"USERS\" u ON u.\"USERCODE\" = b.\"ALID\" WHERE b.\"CARDCODE\" = ?", code);
        }

        public string GetManagerTerritry(string userId)
        {
            return Scalar("SELECT \"TERRITORY\" FROM \"USERS\" WHERE \"USERCODE\" = ?", userId);
        }

        public string GetDepartment(int userId)
        {
            // USERCODE is matched as text, so the numeric id is converted first.
            return Scalar("SELECT \"DEPARTMENT\" FROM \"USERS\" WHERE \"USERCODE\" = ?", userId.ToString());
        }

        /// <summary>
        /// The first approver set up for the document type in the department, leaving out the user and whoever already had
        /// the document <paramref name="fkid"/> (LGAPPROVALS); null when nobody is left.
        /// </summary>
        public ApprovalNameModel GetSupervisor(string docType, string department, int userId, string fkid)
        {
            // The LEFT JOIN keeps an approver who has no USERS row; the name then reads as "".
            // ORDER BY LEVEL with LIMIT 1 picks the lowest level still left.
            return Approver("SELECT s.\"APPROVERID\", u.\"NAME\" FROM \"SUPERVISOR\" s LEFT JOIN \"USERS\" u ON u.\"USERCODE\" = s.\"APPROVERID\"" +
                            " WHERE s.\"DOCTYPE\" = ? AND s.\"DEPARTMENT\" = ? AND s.\"APPROVERID\" <> ?" +
                            " AND s.\"APPROVERID\" NOT IN (SELECT \"APPROVERID\" FROM \"LGAPPROVALS\" WHERE \"DOCID\" = ?) ORDER BY s.\"LEVEL\" LIMIT 1",
                            docType, department, userId.ToString(), fkid ?? "");
        }

        public ApprovalNameModel GetSupervisorFieldActivity(string approvalType, string department, int userId, string fkid)
        {
            // Never returns null: when nobody is left, it gives an approver with empty ID and
            // name, which callers can pass on without a null check.
            return GetSupervisor(approvalType, department, userId, fkid) ?? new ApprovalNameModel { ApprovalID = "", ApprovalName = "" };
        }

        #endregion

        #region Documents

        public bool checkOrderPosted(SaleOrderModel saleOrder, string userId, string type, CreditMemoHeader creditMemo, string version)
        {
            // Only "Sale" selects the sale order; any other type reads the credit memo, so that
            // argument must be set whenever type is not "Sale".
            ExpenseHeaderModal doc = type == "Sale" ? saleOrder : creditMemo;
            // An order counts as posted once the hierarchy holds a row with the same DOCTYPE,
            // DOCNUM and creator. A null number or user code is compared as "".
            return Number(Scalar("SELECT COUNT(*) FROM \"TRANSDOCAPPROVALHIERARCHY\" WHERE \"DOCTYPE\" = ? AND \"DOCNUM\" = ? AND \"CREATEDBY\" = ?",
                                 type == "Sale" ? "SO" : "Credit Memo", doc.DocNum ?? "", doc.UserCode ?? "")) > 0;
        }

        public int GetDealerBranch(string cardCode)
        {
            // Returns 0 when the partner is unknown or its BRANCH is empty or not a whole number.
            return Number(Scalar("SELECT \"BRANCH\" FROM \"BUSINESSPARTNER\" WHERE \"CARDCODE\" = ?", cardCode ?? ""));
        }

        public string GetDefaultWarehouse(int branch)
        {
            return Scalar("SELECT \"DEFAULTWAREHOUSE\" FROM \"BRANCH\" WHERE \"ID\" = ?", branch);
        }

        /// <summary>
        /// "True" when TRNSSALEORDER holds the order of that document with all its lines, "False" when it holds none of it,
        /// else the ID of the incomplete copy.
        /// </summary>
        public string OrderPostedTRNS(SaleOrderModel saleOrder, string hierarchyId)
        {
            // Each ERP copy linked to the hierarchy row comes with its count of detail lines,
            // taken from a correlated subquery.
            var copies = Query("SELECT h.\"ID\", (SELECT COUNT(*) FROM \"TRNSSALEORDERDETAIL\" d WHERE d.\"FKID\" = h.\"ID\") FROM \"TRNSSALEORDER\" h WHERE h.\"FKID\" = ?", Number(hierarchyId));
            foreach (DataRow copy in copies.Rows)
            {
                // A copy whose line count equals the order's is taken as complete. For example, an
                // order with 3 details and copies with 2 and 3 lines gives "True".
                if (Convert.ToInt32(copy[1]) == saleOrder.details.Count)
                    return "True";
            }
            // When copies exist but none is complete, returns the first one's ID in the order the
            // database returns rows. For example, a single copy holding 2 of 3 lines returns its
            // ID.
            return copies.Rows.Count == 0 ? "False" : Convert.ToString(copies.Rows[0][0]);
        }

        public string GetDocType(string fkid)
        {
            // An fkid that is not a number is looked up as ID 0.
            return Scalar("SELECT \"DOCTYPE\" FROM \"TRANSDOCAPPROVALHIERARCHY\" WHERE \"ID\" = ?", Number(fkid));
        }

        /// <summary>
        /// The steps pending at the approver, each shaped as the ApprovalDocModel that Post_ApprovalDoc takes back.
        /// </summary>
        public string GetPendingApproval(string userCode)
        {
            // The column aliases match ApprovalDocModel's properties, so a returned row can be
            // posted back as is. PaymentMethod carries the header's FREETEXT, or "" when that is
            // NULL.
            return Rows("SELECT d.\"FKID\", d.\"APPROVERID\" AS \"UserCode\", d.\"STATUS\" AS \"DocStatus\", d.\"REMARKS\" AS \"Remarks\"," +
                        " COALESCE(h.\"FREETEXT\", '') AS \"PaymentMethod\", d.\"JSONSTRING\", h.\"DOCTYPE\" AS \"DocType\", h.\"CREATEDBY\" AS \"CreatedBy\"" +
                        PendingSteps + " ORDER BY d.\"ID\"", userCode);
        }

        public string GetApprovalCount(string userCode)
        {
            // Counts the rows GetPendingApproval lists, returned as text.
            return Scalar("SELECT COUNT(*)" + PendingSteps, userCode);
        }

        public string GetAllDocStatus(string userId, string top, string where)
        {
            // Matches the user's documents whether CREATEDBY holds the bare code or the
            // "code-sapid" form. For example, user "17" matches "17" and "17-500" but not "170",
            // because the LIKE needs the dash.
            return PageOf("\"ID\", \"DOCTYPE\", \"DOCNUM\", \"DOCUMENTSTATE\", \"DOCUMENTSTATUS\", \"CREATEDATE\"", "TRANSDOCAPPROVALHIERARCHY", top, where,
                        "AND (\"CREATEDBY\" = ? OR \"CREATEDBY\" LIKE ?)", userId, userId + "-%");
        }

        public int GetAllowedLeaves(string designation, string monthName)
        {
            // Returns 0 when no allowance row exists for that designation and month name.
            return Number(Scalar("SELECT \"LEAVES\" FROM \"LEAVEALLOWANCE\" WHERE \"DESIGNATION\" = ? AND \"MONTH\" = ?", designation, monthName));
        }

        public int GetNumberOfLeaves(int empId, int month)
        {
            // The month is read as characters 6 and 7 of STARTDATE, so the date must be stored
            // year first as "yyyy-MM-..."; a value with "03" there counts for month 3. Rejected
            // leaves are left out, while a NULL status still counts.
            return Number(Scalar("SELECT COUNT(*) FROM \"TRANSLEAVE\" WHERE \"EMPID\" = ? AND CAST(SUBSTRING(\"STARTDATE\", 6, 2) AS INT) = ?" +
                                 " AND COALESCE(\"STATUS\", '') <> 'Rejected'", empId, month));
        }

        public int GetLeavebyDate(int empId, string applydate)
        {
            // APPLYDATE is compared as text, so applydate must use the stored format; rejected
            // applications don't count.
            return Number(Scalar("SELECT COUNT(*) FROM \"TRANSLEAVE\" WHERE \"EMPID\" = ? AND \"APPLYDATE\" = ? AND COALESCE(\"STATUS\", '') <> 'Rejected'", empId, applydate));
        }

        /// <summary>
        /// Sets who the portal's field-activity document is pending at and its status, in the portal's table.
        /// </summary>
        public void UpdateMainDoc(string table, string approverId, string approverName, string docId, string status)
        {
            // The table name is spliced in and the values are bound. A null approver is written as
            // "" rather than NULL.
            Execute("UPDATE \"" + table + "\" SET \"PENDINGATID\" = ?, \"PENDINGATNAME\" = ?, \"STATUS\" = ? WHERE \"APPROVALDOCNUM\" = ?",
                    approverId ?? "", approverName ?? "", status, docId);
        }

        #endregion

        #region Notifications

        public string GetFirebaseToken(string userCode)
        {
            // The newest token wins: rows are ordered by ID descending and Scalar takes the first.
            // Returns "" when the user has no token.
            return Scalar("SELECT \"TOKEN\" FROM \"NOTIFICATIONSTORE\" WHERE \"USERCODE\" = ? ORDER BY \"ID\" DESC", userCode);
        }

        public bool AlreadyExist(string userCode, string deviceId)
        {
            // True when either the user or the device already has a row. So a new device for a
            // known user, and a known device under another user, both count as existing.
            return Number(Scalar("SELECT COUNT(*) FROM \"NOTIFICATIONSTORE\" WHERE \"USERCODE\" = ? OR \"DEVICEID\" = ?", userCode, deviceId)) > 0;
        }

        public string GetNotifications(string top, string where, string userId)
        {
            // Pages through NOTIFICATIONLOG by ID after where, limited to this user's rows.
            return Page("NOTIFICATIONLOG", top, where, "AND \"USERCODE\" = ?", userId);
        }

        public List<SapNotification> GetNotificationsfromTable()
        {
            var list = new List<SapNotification>();
            // Unsent rows are those whose U_Sent is anything but "Y", with NULL counted as unsent;
            // the oldest DocEntry comes first.
            foreach (DataRow row in Query("SELECT * FROM \"SAPNOTIFICATION\" WHERE COALESCE(\"U_Sent\", 'N') <> 'Y' ORDER BY \"DocEntry\"").Rows)
            {
                var item = new SapNotification();
                // Fills each public field of SapNotification from the column of the same name. A
                // field with no matching column makes the row lookup throw, and a NULL cell leaves
                // the field at its default.
                foreach (var field in typeof(SapNotification).GetFields())
                {
                    if (row[field.Name] != DBNull.Value)
                        field.SetValue(item, Convert.ChangeType(row[field.Name], field.FieldType));
                }
                list.Add(item);
            }
            return list;
        }

        public void UpdateNotificationTable(List<SapNotification> list)
        {
            foreach (var item in list)
            {
                // One update per item, keyed by DocEntry, so the next GetNotificationsfromTable
                // call skips the items marked here.
                Execute("UPDATE \"SAPNOTIFICATION\" SET \"U_Sent\" = 'Y' WHERE \"DocEntry\" = ?", item.DocEntry);
            }
        }

        #endregion

        #region Master data

        public string GetHANABusinessPartner(string top, string where, string userType, string userId, int dbv)
        {
            // An incremental read: only rows whose VERSION exceeds dbv. Dealers get the partner
            // whose CARDCODE is their own code, and everyone else gets the partners whose ALID is
            // them.
            return Page("BUSINESSPARTNER", top, where, "AND \"VERSION\" > ? AND \"" + (IsDealer(userType) ? "CARDCODE" : "ALID") + "\" = ?", dbv, userId);
        }

        public string GetHANAPolicy(string top, string where, int dbv, string branchName)
        {
            // Same VERSION and branch filter as SALESBLANKET and CROPBRAND; branchName is matched
            // against BRANCH as text.
            return Page("POLICY", top, where, "AND \"VERSION\" > ? AND \"BRANCH\" = ?", dbv, branchName);
        }

        public string GetItemMasterFromSalesBlanket(string top, string where, int dbv, string branchName)
        {
            return Page("SALESBLANKET", top, where, "AND \"VERSION\" > ? AND \"BRANCH\" = ?", dbv, branchName);
        }

        public string GetDiscountSlabs(string top, string where)
        {
            // No version filter: each call pages the whole table from where.
            return Page("DISCOUNTSLAB", top, where);
        }

        public string GetCropMaster(string top, string where, int dbv)
        {
            return Page("CROP", top, where, "AND \"VERSION\" > ?", dbv);
        }

        public string GetExtraDiscount(string top, string where)
        {
            return Page("EXTRADISCOUNT", top, where);
        }

        public string GetPolicyBalance(string top, string where, string userType, string userId)
        {
            // Dealers see their own card's balances; others see the balances of every partner
            // whose ALID is them.
            return Page("POLICYBALANCE", top, where, IsDealer(userType) ? "AND \"CARDCODE\" = ?"
                : "AND \"CARDCODE\" IN (SELECT \"CARDCODE\" FROM \"BUSINESSPARTNER\" WHERE \"ALID\" = ?)", userId);
        }

        /// <summary>
        /// The user's login record where the user name and password match; an empty list otherwise.
        /// </summary>
        public string GetLoginInfoFromSAP(string userName, string password, string userType, string sapPassword, string company)
        {
            // USERNAME and PASSWORD are matched exactly as stored. An unknown user, a wrong
            // password and an inactive account all give "[]".
            return Rows("SELECT \"USERCODE\", \"NAME\", \"USERTYPE\", \"DESIGNATION\", \"TERRITORY\", \"DEPARTMENT\" FROM \"USERS\"" +
                        " WHERE \"USERNAME\" = ? AND \"PASSWORD\" = ? AND \"ACTIVE\" = TRUE", userName, password);
        }

        public string GetALPocket(string top, string where, string userCode, string sapPassword)
        {
            return Page("BUSINESSPARTNER", top, where, "AND \"ALID\" = ?", userCode);
        }

        public string GetALPocket(string userCode, string sapPassword)
        {
            // Empty top and where return every row from the start: Number("") is 0, and a
            // non-numeric top becomes int.MaxValue.
            return GetALPocket("", "", userCode, sapPassword);
        }

        public string GetCropBrand(int dbv, string top, string where, string branchName)
        {
            return Page("CROPBRAND", top, where, "AND \"VERSION\" > ? AND \"BRANCH\" = ?", dbv, branchName);
        }

        public string GetInvoiceInfo(string invoiceNo, string userType, string sapPassword)
        {
            return Rows("SELECT * FROM \"INVOICE\" WHERE \"DOCNUM\" = ?", invoiceNo);
        }

        public string GetEmployeeVehicle(int employeeId, string userType, string sapPassword)
        {
            return Rows("SELECT * FROM \"VEHICLE\" WHERE \"EMPLOYEEID\" = ?", employeeId);
        }

        public string getExpenseGroupDetail(int dbv)
        {
            // Each member is set to a JSON string of its own, so the result is JSON whose four
            // values are themselves JSON text, nested as strings rather than arrays.
            return JsonConvert.SerializeObject(new ExpenseGroupDetail
            {
                ExpenseCategories = Page("EXPENSECATEGORY", "", "", "AND \"VERSION\" > ?", dbv),
                ExpenseGroupSubTypes = Page("EXPENSEGROUPSUBTYPE", "", "", "AND \"VERSION\" > ?", dbv),
                ExpenseTypes = Page("EXPENSETYPE", "", "", "AND \"VERSION\" > ?", dbv),
                ExpenseDetails = Page("EXPENSEDETAIL", "", "", "AND \"VERSION\" > ?", dbv)
            });
        }

        #endregion
    }
}
