/*
 * Takes documents posted as JSON, sends each to a first approver, and then moves it on or closes
 * it as approvers accept or reject. AddDataToMiddleDB deserializes by document type and picks an
 * approver through SqlController lookups. It writes a TransDocApprovalHierarchy row and then,
 * depending on the type, a TrnsSaleOrder copy, an expense header or an API client call, before
 * sending a push notification. The three Add_Next_* methods take an approver's decision, update
 * the current hierarchy detail row, choose the next approver or mark the document complete, and
 * notify the people involved. The entry points catch exceptions, log them through addtoErrorLog or
 * the error handler, and report failure as a result starting with "0" or as false.
 * GetSAPNotification forwards queued notification rows to users and their approvers.
 */
using RestSharp;
using SFAWebService.Helper;
using SFAWebService.Model;
using SFAWebService.ViewModels;
using System;
using System.Collections.Generic;
using System.Configuration;
using System.Data.SqlClient;
using System.Globalization;

using System.Text.RegularExpressions;

using System.Web.Configuration;
using WinFormWcfAppDemo;

namespace SFAWebService
{
    /// <summary>
    /// Static class whose methods each create their own SqlController and model objects when they
    /// need them. The static conSAP field is read once at type initialization.
    /// </summary>
    public static class BusinessLogic
    {
        /// <summary>
        /// Read when the class is first used. If the configuration has no connection string named
        /// "con", the indexer yields null and ToString throws, so the type fails to initialize and
        /// every call into the class throws TypeInitializationException.
        /// </summary>
        private static string conSAP = WebConfigurationManager.ConnectionStrings["con"].ToString();

        /// <summary>
        /// Returns "1" when the document type is recognised and its branch runs to the end. It
        /// returns "0" for an unknown type, a failed insert or an uncaught exception. The
        /// WeeklyMeeting, RoutePlan, EIVisit, Demo and Expense branches return "0" followed
        /// directly by an exception message. The expense date check and the leave checks return a
        /// plain-text reason. Callers should treat anything other than "1" as a failure and must
        /// not parse it as a number.
        /// </summary>
        public static string AddDataToMiddleDB(string jsondata, string UserID, ref string DocNum, string Doctype, string InsertID, string AndroidVersion, string TransactionID)
        {
            var C = new SqlController();
            var ID = "";
            var Title = "";
            var Msg = "";
            string response;
            try
            {
                string imgdetails = jsondata;
                // imgdetails keeps the text as received. Single quotes become backticks only in
                // jsondata, which the Sale Order, Credit Memo and Expense branches read; the later
                // branches deserialize imgdetails. For example, a remark "it's" is stored as
                // "it`s" in a sale order but unchanged in a route plan.
                jsondata = jsondata.Replace("'", "`");
                // Doctype comparisons are ordinal and case-sensitive, so "so" or "Sale order" fall
                // through to the final else and return "0".
                if (Doctype.Equals("SO") || Doctype.Equals("Sale Order"))
                {
                    var dyModel = Newtonsoft.Json.JsonConvert.DeserializeObject<SaleOrderModel>(jsondata);
                    // A null model (the JSON text "null") or a true result from checkOrderPosted
                    // skips all writes and notifications, and the method still returns "1".
                    if (dyModel != null && !C.checkOrderPosted(dyModel, UserID, "Sale", null, AndroidVersion))
                    {
                        ApprovalNameModel ALDetails;
                        // The approver for a sale order is chosen here. User type D goes to the
                        // approver from getALOfDealor, with level "1" and stage DealorToAL.
                        // Otherwise PaymentType decides: CREDIT goes to the next manager, CASH
                        // goes to the department supervisor with level "SA", and any other value
                        // goes to the supervisor with level "CustomApproval". The fields are
                        // upper-cased before comparing, so a null in one that is read throws and
                        // ends in the outer catch with "0".
                        if (dyModel.UserType.ToUpper().Equals("D"))
                        {
                            ALDetails = C.getALOfDealor(dyModel.UserCode);
                            var inModal = new TransDocApprovalHierarchy(dyModel, ALDetails, AndroidVersion, "1", DocStages.DealorToAL.ToString());
                            inModal.TRANSLOGID = TransactionID;
                            var IsAdded = inModal.AddObj();
                            if (IsAdded && !string.IsNullOrEmpty(inModal.ID))
                            {
                                string getId = inModal.ID;
                                // The hierarchy row is written first because its ID is the key
                                // that addtoSapTable stores with the order copy. If the copy
                                // cannot be written, the hierarchy row is deleted again and the
                                // caller gets "0".
                                if (!addtoSapTable(getId, dyModel))
                                {
                                    DeleteFromHierarchyTable(getId);
                                    response = "0";
                                    return response;
                                }

                                Title = "Order Alert";
                                Msg = " M/S " + dyModel.CardName + " has posted an order of RS." + dyModel.GrandTotal +
                                       " please Approve/Reject it for further processing.“Always Striving for better services” Calmevan group Pakistan";

                                ID = ALDetails.ApprovalID;

                                NotificationsHelper.SendPushNotificationSingle("E", "HANA", Title, Msg, ID);
                            }
                            else
                            {
                                response = "0";
                                return response;
                            }
                        }
                        else if (dyModel.PaymentType.ToUpper().Equals("CREDIT"))
                        {
                           
                            // For CREDIT orders, the next manager's designation is passed as both
                            // level and stage, so the stored stage is a designation rather than a
                            // DocStages name. EmpNextManager must return an object here; a null
                            // result throws when ApprovalID is read, and the outer catch returns
                            // "0".
                            ApprovalNameModel NextManager = C.EmpNextManager(dyModel.UserCode);
                            var NmanagerDesignation = new SqlController().GetUserDesignation(NextManager.ApprovalID);

                            var inModal = new TransDocApprovalHierarchy(dyModel, NextManager, AndroidVersion, NmanagerDesignation, NmanagerDesignation);
                            inModal.TRANSLOGID = TransactionID;
                            var IsAdded = inModal.AddObj();
                            if (IsAdded && !string.IsNullOrEmpty(inModal.ID))
                            {
                                string getId = inModal.ID;
                                if (!addtoSapTable(getId, dyModel))
                                {
                                    DeleteFromHierarchyTable(getId);
                                    response = "0";
                                    return response;
                                }

                                Title = "Order Alert";
                                Msg = " M/S " + dyModel.CardName + " has posted an order of RS." + dyModel.GrandTotal +
                                       " please Approve/Reject it for further processing.“Always Striving for better services” Calmevan group Pakistan";

                                ID = NextManager.ApprovalID;

                                NotificationsHelper.SendPushNotificationSingle("E", "HANA", Title, Msg, ID);
                            }
                            else
                            {
                                response = "0";
                                return response;
                            }
                        }
                        else if (dyModel.PaymentType.ToUpper().Equals("CASH"))
                        {
                            // UserID must be numeric text, because int.Parse throws
                            // FormatException otherwise and the outer catch turns that into "0".
                            // The last GetSupervisor argument is the document id; it is passed
                            // empty at submission, while the approval methods pass FKID.
                            var Department = C.GetDepartment(int.Parse(UserID));
                            var ManagerDetail = C.GetSupervisor(dyModel.PaymentType, Department, int.Parse(UserID), "");
                            var inModal = new TransDocApprovalHierarchy(dyModel, ManagerDetail, AndroidVersion, "SA", DocStages.ToSalesAccount.ToString());
                            inModal.TRANSLOGID = TransactionID;
                            var IsAdded = inModal.AddObj();
                            if (IsAdded && !string.IsNullOrEmpty(inModal.ID))
                            {
                                string getId = inModal.ID;
                                if (!addtoSapTable(getId, dyModel))
                                {
                                    DeleteFromHierarchyTable(getId);
                                    response = "0";
                                    return response;
                                }

                                Title = "Order Alert";
                                Msg = " M/S " + dyModel.CardName + " has posted an order of RS." + dyModel.GrandTotal +
                                       " please Approve/Reject it for further processing.“Always Striving for better services” Calmevan group Pakistan";

                                ID = ManagerDetail.ApprovalID;

                                NotificationsHelper.SendPushNotificationSingle("E", "HANA", Title, Msg, ID);

                                // The approval log entry is written last, after the push
                                // notification. If it throws, addtoApprovalLog logs and rethrows,
                                // and the outer catch returns "0". The hierarchy row and order
                                // copy already written stay in place.
                                addtoApprovalLog(ManagerDetail.ApprovalID, getId, dyModel.PaymentType);
                            }
                            else
                            {
                                response = "0";
                                return response;
                            }
                        }
                        else
                        {
                            var Department = C.GetDepartment(int.Parse(UserID));
                            var ManagerDetail = C.GetSupervisor(dyModel.PaymentType, Department, int.Parse(UserID), "");
                            // Same path as CASH, but the level is "CustomApproval". The stage is
                            // still ToSalesAccount, and the approval log's DOCTYPE receives
                            // whatever PaymentType text the client sent.
                            var inModal = new TransDocApprovalHierarchy(dyModel, ManagerDetail, AndroidVersion, "CustomApproval", DocStages.ToSalesAccount.ToString());
                            inModal.TRANSLOGID = TransactionID;
                            var IsAdded = inModal.AddObj();
                            if (IsAdded && !string.IsNullOrEmpty(inModal.ID))
                            {
                                string getId = inModal.ID;
                                if (!addtoSapTable(getId, dyModel))
                                {
                                    DeleteFromHierarchyTable(getId);
                                    response = "0";
                                    return response;
                                }

                                Title = "Order Alert";
                                Msg = " M/S " + dyModel.CardName + " has posted an order of RS." + dyModel.GrandTotal +
                                       " please Approve/Reject it for further processing.“Always Striving for better services” Calmevan group Pakistan";

                                ID = ManagerDetail.ApprovalID;

                                NotificationsHelper.SendPushNotificationSingle("E", "HANA", Title, Msg, ID);

                                addtoApprovalLog(ManagerDetail.ApprovalID, getId, dyModel.PaymentType);
                            }
                            else
                            {
                                response = "0";
                                return response;
                            }
                        }
                    }
                }
                else if ((Doctype.Equals("Credit Memo")))
                {
                    // The quote-replaced JSON is kept on the model in JsonString. No addtoSapTable
                    // call follows for credit memos. Success is judged on IsAdded alone, without
                    // the ID check used for sale orders.
                    CreditMemoHeader dyModel = Newtonsoft.Json.JsonConvert.DeserializeObject<CreditMemoHeader>(jsondata);
                    dyModel.JsonString = jsondata;
                    if (dyModel != null && !C.checkOrderPosted(null, UserID, "Credit", dyModel, AndroidVersion))
                    {
                        // User type D goes to the approver from getALOfDealor at stage DealorToAL.
                        // Every other user type goes to the next manager, with that manager's
                        // designation as level and stage. Both branches only set Title, Msg and
                        // ID; a single notification is sent after the if/else.
                        if (dyModel.UserType.ToUpper().Equals("D"))
                        {
                            var ALDetails = C.getALOfDealor(dyModel.UserCode);
                            var inModal = new TransDocApprovalHierarchy(dyModel, ALDetails, AndroidVersion, "1", DocStages.DealorToAL.ToString());
                            inModal.TRANSLOGID = TransactionID;
                            var IsAdded = inModal.AddObj();
                            if (IsAdded)
                            {
                                Title = "Return Order Alert";

                                ID = ALDetails.ApprovalID;

                                Msg = " M/S " + dyModel.CardName + " has posted a Return order.  please Approve/Reject it for further processing. “Always Striving for better services” Calmevan group Pakistan";
                            }
                            else
                            {
                                response = "0";
                                return response;
                            }
                        }
                        else
                        {
                           
                            ApprovalNameModel NextManager = C.EmpNextManager(dyModel.UserCode);

                            var  NmanagerDesignation = new SqlController().GetUserDesignation(NextManager.ApprovalID);
                            var inModal = new TransDocApprovalHierarchy(dyModel, NextManager, AndroidVersion, NmanagerDesignation, NmanagerDesignation);
                            inModal.TRANSLOGID = TransactionID;
                            var IsAdded = inModal.AddObj();
                            if (IsAdded)
                            {
                                Title = "Return Order Alert";

                                ID = NextManager.ApprovalID;

                                Msg = " M/S " + dyModel.CardName + " has posted a Return order.  please Approve/Reject it for further processing. “Always Striving for better services” Calmevan group Pakistan";
                            }
                            else
                            {
                                response = "0";
                                return response;
                            }
                        }

                        // Reached only after a hierarchy row was added, because the failed inserts
                        // return "0" before this point. When checkOrderPosted reports true, the
                        // whole block is skipped and no notification goes out.
                        NotificationsHelper.SendPushNotificationSingle("E", "HANA", Title, Msg, ID);
                    }
                }
                else if (Doctype.Equals("Expense"))
                {
                    try
                    {
                        TRNSEXPENSESHEADERVM dyModel = Newtonsoft.Json.JsonConvert.DeserializeObject<TRNSEXPENSESHEADERVM>(jsondata);

                        // An unparseable DocDate throws here, and the inner catch returns "0"
                        // followed by the exception message.
                        var DocumentDate = Convert.ToDateTime(dyModel.DocDate);

                        // Only expenses dated in the server's current calendar month and year
                        // pass. A document from an earlier month, or from the same month of
                        // another year, gets the mismatch text back instead of "0" or "1".
                        if (DocumentDate.Year != DateTime.Now.Year || DocumentDate.Month != DateTime.Now.Month)
                        {
                            response = " Expense dates missmatch, please contact system administrator.";
                            return response;
                        }

                        var Designation = new SqlController().GetUserDesignation(UserID);
                        var Territory = C.GetManagerTerritry(UserID);
                        ApprovalNameModel NextManager = C.EmpNextManager(UserID);
                        // A null next manager is recorded as designation "head". That forces the
                        // supervisor branch below, so NextManager is never dereferenced on that
                        // path. Example: a user with no manager gets "head", the condition is
                        // true, and the expense goes to the department supervisor.
                        var nmanagerDesignation = NextManager == null ? "head" : new SqlController().GetUserDesignation(NextManager.ApprovalID);

                        // The supervisor route applies when the submitter's designation is bl or
                        // sbl (case-insensitive), when the next manager is head, or when the
                        // manager territory is exactly "-2", "8", "6" or "-1". Every other expense
                        // goes to the next manager.
                        if (Designation.ToLower() == "bl" || Designation.ToLower() == "sbl" || nmanagerDesignation.ToLower() == "head" || Territory == "-2" || Territory == "8" || Territory == "6" || Territory == "-1")
                        {
                            var Department = C.GetDepartment(int.Parse(UserID));
                            // The supervisor is looked up by the first expense line's TYPE. An
                            // empty ExpensesDetails list throws here, and the inner catch returns
                            // "0" with the exception message.
                            var ManagerDetail = C.GetSupervisor(dyModel.ExpensesDetails[0].TYPE, Department, int.Parse(UserID), "");
                            var mdesig = new SqlController().GetUserDesignation(ManagerDetail.ApprovalID);

                            // The hierarchy row stores the whole quote-replaced JSON and uses the
                            // supervisor's designation as both level and stage.
                            var inModel = new TransDocApprovalHierarchy(jsondata, ManagerDetail, AndroidVersion, mdesig, mdesig);
                            inModel.TRANSLOGID = TransactionID;
                            var IsAdded = inModel.AddObj();
                            // after adding method  in middle ware db if id is not empty then we add in original db
                            if (IsAdded && !string.IsNullOrEmpty(inModel.ID))
                            {
                                // MOBILEREFID links the expense header to the hierarchy row just
                                // written. The approval log then uses the header's own ID, not the
                                // hierarchy ID, as its document id.
                                dyModel.MOBILEREFID = inModel.ID;
                                TRNSEXPENSESHEADER nd = new TRNSEXPENSESHEADER(dyModel, ManagerDetail);
                                nd.AddExpenseHeader();
                                var iD = nd.ID.ToString();
                                addtoApprovalLog(ManagerDetail.ApprovalID, iD, dyModel.ExpensesDetails[0].TYPE);
                                ID = ManagerDetail.ApprovalID;
                            }
                            else
                            {
                                response = "0";
                                return response;
                            }

                        }
                        else
                        {
                            // Next-manager path: the hierarchy row and expense header are written
                            // the same way, but the header gets NextManager and no approval log
                            // entry is made.
                            var inModel = new TransDocApprovalHierarchy(jsondata, NextManager, AndroidVersion, nmanagerDesignation, nmanagerDesignation);
                            inModel.TRANSLOGID = TransactionID;
                            var IsAdded = inModel.AddObj();
                            // after adding method  in middle ware db if id is not empty then we add in original db
                            if (IsAdded && !string.IsNullOrEmpty(inModel.ID))
                            {
                                dyModel.MOBILEREFID = inModel.ID;
                                TRNSEXPENSESHEADER nd = new TRNSEXPENSESHEADER(dyModel, NextManager);
                                nd.AddExpenseHeader();
                                ID = NextManager.ApprovalID;

                            }
                            else
                            {
                                response = "0";
                                return response;
                            }
                        }
                        Title = "Expense Alert";

                        Msg = dyModel.UserName + " has posted An expense.  please Approve/Reject it for further processing. “Always Striving for better services” Calmevan group Pakistan";
                        NotificationsHelper.SendPushNotificationSingle("E", "HANA", Title, Msg, ID);
                    }
                    catch (Exception ex)
                    {
                        // Any exception in the expense path is logged and returned as "0" followed
                        // directly by the message. For example, a FormatException gives "0Input
                        // string was not in a correct format.".
                        global::Helper.ErrorHandler.errorLog(ex, "");
                        response = "0" + ex.Message;
                        return response;
                    }
                }
                else if (Doctype.Equals("WeeklyMeeting"))
                {
                    try
                    {
                        // Reads imgdetails, the text from before the quote replacement, so single
                        // quotes reach the stored JSON and the API call unchanged.
                        WeeklyMeetingModel dyModel = Newtonsoft.Json.JsonConvert.DeserializeObject<WeeklyMeetingModel>(imgdetails);
                        if (dyModel != null)
                        {
                            // The hierarchy row stores the JSON of this copy with image set to an
                            // empty string. The API call below serializes dyModel itself.
                            WeeklyMeetingModel shallowCopy = dyModel.ShallowCopy();
                            shallowCopy.image = "";
                            var Designation = new SqlController().GetUserDesignation(UserID);
                            var Territory = C.GetManagerTerritry(UserID);
                            // A next manager must exist here. A null result throws when ApprovalID
                            // is read, and the inner catch returns "0" with the exception message.
                            ApprovalNameModel NextManager = C.EmpNextManager(UserID);
                            var nmanagerDesignation = new SqlController().GetUserDesignation(NextManager.ApprovalID);

                            dyModel.Pendingatid = NextManager.ApprovalID;
                            dyModel.Pendingatname = NextManager.ApprovalName;
                            dyModel.Status = "Pending";
                            string UserId = dyModel.CreatedBy;
                            // CreatedBy must contain at least one '-', because parts[1] throws
                            // otherwise. Example: "E12-345" splits into "E12" and "345". The
                            // model's CreatedBy becomes "E12", while the full "E12-345" is passed
                            // as the hierarchy user.
                            var parts = UserId.Split('-');
                            var code = parts[0];
                            var sapid = parts[1];
                            dyModel.CreatedBy = code;
                            var inModel = new TransDocApprovalHierarchy(UserId, "WeeklyMeeting", Newtonsoft.Json.JsonConvert.SerializeObject(shallowCopy), NextManager, AndroidVersion, nmanagerDesignation, nmanagerDesignation, dyModel.docNo);
                            inModel.TRANSLOGID = TransactionID;
                            // The boolean from AddObj is ignored; success is judged by a non-empty
                            // ID. When the ID is empty, no API call or notification happens, yet
                            // the method still returns "1".
                            inModel.AddObj();
                            var MobileRefId = inModel.ID;
                            dyModel.ApprovalDocNum = MobileRefId;
                            // The hierarchy ID is set on the model before serializing, so the API
                            // receives an ApprovalDocNum that matches the approval row. The push
                            // then goes to the next manager.
                            if (!string.IsNullOrEmpty(MobileRefId))
                            {
                                var json = Newtonsoft.Json.JsonConvert.SerializeObject(dyModel);

                                CalmevanAPICalls calmevanAPI = new CalmevanAPICalls();
                                calmevanAPI.MeetingPlan(json);
                                Title = "Weekly Meeting Alert";
                                Msg = dyModel.CreatedBy + " has posted a weekly meeting document, please Approve/Reject it for further processing.“Always Striving for better services” Calmevan group Pakistan";
                                ID = NextManager.ApprovalID;
                                NotificationsHelper.SendPushNotificationSingle("E", "HANA", Title, Msg, ID);
                            }
                        }

                    }
                    catch (Exception ex)
                    {
                        global::Helper.ErrorHandler.errorLog(ex, "");
                        response = "0" + ex.Message;
                        return response;
                    }
                }
                else if (Doctype.Equals("RoutePlan"))
                {
                    try
                    {
                        RoutePlanModelVM dyModel = Newtonsoft.Json.JsonConvert.DeserializeObject<RoutePlanModelVM>(imgdetails);
                        if (dyModel != null)
                        {

                            var Designation = new SqlController().GetUserDesignation(UserID);
                            var Territory = C.GetManagerTerritry(UserID);
                            ApprovalNameModel NextManager = C.EmpNextManager(UserID);
                            var nmanagerDesignation = new SqlController().GetUserDesignation(NextManager.ApprovalID);
                            dyModel.Pendingatid = NextManager.ApprovalID;
                            dyModel.Pendingatname = NextManager.ApprovalName;
                            dyModel.Status = "Pending";

                            string UserId = dyModel.CreatedBy;
                            var parts = UserId.Split('-');
                            var code = parts[0];
                            var sapid = parts[1];
                            dyModel.CreatedBy = code;

                            // Unlike WeeklyMeeting, the hierarchy row stores imgdetails as
                            // received. The API receives dyModel with CreatedBy cut to the part
                            // before '-', status Pending and the next manager's id and name.
                            var inModel = new TransDocApprovalHierarchy(UserId, "RoutePlan", imgdetails, NextManager, AndroidVersion, nmanagerDesignation, nmanagerDesignation, dyModel.docNo);
                            inModel.TRANSLOGID = TransactionID;
                            inModel.AddObj();
                            var MobileRefId = inModel.ID;
                            dyModel.ApprovalDocNum = MobileRefId;
                            if (!string.IsNullOrEmpty(MobileRefId))
                            {
                                var json = Newtonsoft.Json.JsonConvert.SerializeObject(dyModel);

                                CalmevanAPICalls calmevanAPI = new CalmevanAPICalls();
                                calmevanAPI.RoutePlan(json);
                                Title = "Route Plan Alert";
                                Msg = dyModel.CreatedBy + " has posted a route plan document, please Approve/Reject it for further processing.“Always Striving for better services” Calmevan group Pakistan";
                                ID = NextManager.ApprovalID;
                                NotificationsHelper.SendPushNotificationSingle("E", "HANA", Title, Msg, ID);
                            }
                        }
                    }
                    catch (Exception ex)
                    {
                        global::Helper.ErrorHandler.errorLog(ex, "");
                        response = "0" + ex.Message;
                        return response;
                    }
                }
                else if (Doctype.Equals("EIVisit"))
                {
                    try
                    {
                        // Same flow as RoutePlan, except that the creator field is CREATEDBY and
                        // the hierarchy ID goes into ANDROIDREF instead of ApprovalDocNum.
                        EIVisitPlanModel dyModel = Newtonsoft.Json.JsonConvert.DeserializeObject<EIVisitPlanModel>(imgdetails);
                        if (dyModel != null)
                        {

                            var Designation  = new SqlController().GetUserDesignation(UserID);
                            var Territory = C.GetManagerTerritry(UserID);
                            ApprovalNameModel NextManager = C.EmpNextManager(UserID);
                            var nmanagerDesignation = new SqlController().GetUserDesignation(NextManager.ApprovalID);
                            dyModel.Pendingatid = NextManager.ApprovalID;
                            dyModel.Pendingatname = NextManager.ApprovalName;
                            dyModel.Status = "Pending";

                            string UserId = dyModel.CREATEDBY;
                            var parts = UserId.Split('-');
                            var code = parts[0];
                            var sapid = parts[1];
                            dyModel.CREATEDBY = code;

                            var inModel = new TransDocApprovalHierarchy(UserId, "EIVisit", imgdetails, NextManager, AndroidVersion, nmanagerDesignation, nmanagerDesignation, dyModel.docNo);
                            inModel.TRANSLOGID = TransactionID;
                            inModel.AddObj();
                            var MobileRefId = inModel.ID;
                            dyModel.ANDROIDREF = MobileRefId;
                            if (!string.IsNullOrEmpty(MobileRefId))
                            {

                                var json = Newtonsoft.Json.JsonConvert.SerializeObject(dyModel);
                                CalmevanAPICalls calmevanAPI = new CalmevanAPICalls();
                                calmevanAPI.EIvisitPlan(json);
                                Title = "Weekly Meeting Alert";
                                Msg = dyModel.CREATEDBY + " has posted aEI visit plan document, please Approve/Reject it for further processing.“Always Striving for better services” Calmevan group Pakistan";
                                ID = NextManager.ApprovalID;
                                NotificationsHelper.SendPushNotificationSingle("E", "HANA", Title, Msg, ID);
                            }
                        }
                    }
                    catch (Exception ex)
                    {
                        global::Helper.ErrorHandler.errorLog(ex, "");
                        response = "0" + ex.Message;
                        return response;
                    }
                }
                else if (Doctype.Equals("Demo"))
                {
                    try
                    {
                        // Follows the RoutePlan flow: the pending status and next-manager fields
                        // are set on the model, and the hierarchy row stores the raw JSON. The
                        // Demo API call and the notification happen only when an ID comes back.
                        DemoModel dyModel = Newtonsoft.Json.JsonConvert.DeserializeObject<DemoModel>(imgdetails);
                        if (dyModel != null)
                        {
                            var Designation = new SqlController().GetUserDesignation(UserID);
                            var Territory = C.GetManagerTerritry(UserID);
                            ApprovalNameModel NextManager = C.EmpNextManager(UserID);
                            var nmanagerDesignation = new SqlController().GetUserDesignation(NextManager.ApprovalID);
                            dyModel.Pendingatid = NextManager.ApprovalID;
                            dyModel.Pendingatname = NextManager.ApprovalName;
                            dyModel.Status = "Pending";

                            string UserId = dyModel.CreatedBy;
                            var parts = UserId.Split('-');
                            var code = parts[0];
                            var sapid = parts[1];
                            dyModel.CreatedBy = code;

                            var inModel = new TransDocApprovalHierarchy(UserId, "Demo", imgdetails, NextManager, AndroidVersion, nmanagerDesignation, nmanagerDesignation, dyModel.docNo);
                            inModel.TRANSLOGID = TransactionID;
                            inModel.AddObj();
                            var MobileRefId = inModel.ID;
                            dyModel.ApprovalDocNum = MobileRefId;
                            if (!string.IsNullOrEmpty(MobileRefId))
                            {
                                var json = Newtonsoft.Json.JsonConvert.SerializeObject(dyModel);

                                CalmevanAPICalls calmevanAPI = new CalmevanAPICalls();
                                calmevanAPI.Demo(json);
                                Title = "Demo Alert";
                                Msg = dyModel.CreatedBy + " has created a demo document, please Approve/Reject it for further processing.“Always Striving for better services” Calmevan group Pakistan";
                                ID = NextManager.ApprovalID;
                                NotificationsHelper.SendPushNotificationSingle("E", "HANA", Title, Msg, ID);
                            }
                        }
                    }
                    catch (Exception ex)
                    {
                        global::Helper.ErrorHandler.errorLog(ex, "");
                        response = "0" + ex.Message;
                        return response;
                    }
                }
                else if (Doctype == "Attendance")
                {
                    // Attendance arrives as a JSON array, and the first element supplies the
                    // hierarchy user and document number. There is no inner catch, so an empty
                    // array throws to the outer catch and returns "0". No API call is made at
                    // submission; Add_Next_approval_FieldActivity sends the JSON on acceptance.
                    var dyModel = Newtonsoft.Json.JsonConvert.DeserializeObject<List<ATTENDANCE>>(imgdetails);
                    var Territory = C.GetManagerTerritry(UserID);
                    ApprovalNameModel NextManager = C.EmpNextManager(UserID);
                    var nmanagerDesignation = new SqlController().GetUserDesignation(NextManager.ApprovalID);
                    var inModel = new TransDocApprovalHierarchy(dyModel[0].CREATEDBY, "Attendance", imgdetails, NextManager, AndroidVersion, nmanagerDesignation, nmanagerDesignation, dyModel[0].docNo);
                    inModel.TRANSLOGID = TransactionID;
                    inModel.AddObj();
                    if (!string.IsNullOrEmpty(inModel.ID))
                    {
                        Title = "Attandence Alert";
                        Msg = "Please Approve/Reject Attandence for further processing.“Always Striving for better services” Calmevan group Pakistan";
                        ID = NextManager.ApprovalID;
                        NotificationsHelper.SendPushNotificationSingle("E", "HANA", Title, Msg, ID);
                    }
                }
                else if (Doctype == "Leave")
                {
                    // checking leave availability
                    var dyModel = Newtonsoft.Json.JsonConvert.DeserializeObject<List<LeaveRequest>>(imgdetails);
                    // Each leave item is checked before anything is written, and the first failed
                    // check returns its message. So either the whole request is stored or none of
                    // it is.
                    var CDesignation = new SqlController().GetUserDesignation(UserID);

                    // AU uses the AL allowance, because the designation is remapped before the
                    // allowance lookup.
                    if (CDesignation == "AU")
                        CDesignation = "AL";

                    var lvRequest = dyModel[0];

                    foreach (var item in dyModel)
                    {
                        // startdate is parsed as yyyyMMdd after its slashes are removed, so both
                        // yyyy/MM/dd and yyyyMMdd work. Any layout that does not reduce to
                        // yyyyMMdd throws, and the outer catch returns "0".
                        var dt = DateTime.ParseExact(item.startdate.Replace("/", ""), "yyyyMMdd",
                                     CultureInfo.InvariantCulture);
                        var myMonth = dt.Month;
                        // The month name comes from the server's current culture. The allowance
                        // lookup key therefore depends on the host culture.
                        var monthName = dt.ToString("MMMM");
                        // The allowance is looked up by designation and month name. Zero is
                        // treated as not allocated, and the returned message names both the month
                        // and the designation.
                        var LimitLeaves = C.GetAllowedLeaves(CDesignation, monthName);
                        if (LimitLeaves == 0) { response = "Leaves of Month " + monthName + " is not allocated to " + CDesignation; return response; }

                        // The monthly count uses the first item's employee and this item's month.
                        // The date clash check uses each item's own employee and apply date.
                        var currentLeaves = C.GetNumberOfLeaves(lvRequest.empId, myMonth);

                        var lActiveLeaves = C.GetLeavebyDate(item.empId, item.applydate);
                        if (lActiveLeaves > 0)
                        {
                            response = "Leave in the selected date is already posted. Date: " + item.applydate;
                            return response;
                        }
                        // Example: with an allowance of 2 and 2 leaves already counted for the
                        // month, the request is refused; with 1 counted, it passes. The date clash
                        // is tested first, so it is the message reported when both checks fail.
                        if (currentLeaves >= LimitLeaves)
                        {
                            response = "Cannot apply more than allowed leaves";
                            return response;
                        }
                    }

                    var Territory = C.GetManagerTerritry(UserID);
                    ApprovalNameModel NextManager = C.EmpNextManager(UserID);
                    var nmanagerDesignation = new SqlController().GetUserDesignation(NextManager.ApprovalID);
                    // Leave writes only the hierarchy row. No notification is sent here, and the
                    // ID is not checked before the method returns "1".
                    var inModel = new TransDocApprovalHierarchy(dyModel[0].CreatedBy, "Leave", imgdetails, NextManager, AndroidVersion, nmanagerDesignation, nmanagerDesignation, dyModel[0].docNo);
                    inModel.TRANSLOGID = TransactionID;
                    inModel.AddObj();
                }
                else
                {
                    // Any Doctype not matched above, including a different casing of a known one,
                    // returns "0" without logging.
                    response = "0";
                    return response;
                }

                // "1" is also reached by branches that wrote nothing, such as a sale order skipped
                // by checkOrderPosted or a field document whose hierarchy ID came back empty.
                response = "1";
            }
            catch (Exception ex)
            {
                // Outer catch for every branch without its own catch. It logs with document id 0
                // and fixed function and doctype labels whatever the Doctype, then returns "0". If
                // addtoErrorLog throws, that exception escapes to the caller.
                addtoErrorLog(0, ex.Message, "AddtoMiddleDb", "Farmer Meeting", "Could not process data", UserID, "");
                response = "0";
            }

            return response;
        }

        /// <summary>
        /// Removes the hierarchy row just written when the sale order copy failed. The catch
        /// converts getId to int for the log, so getId must be numeric text. Either way, an
        /// exception reaches AddDataToMiddleDB, whose outer catch returns "0".
        /// </summary>
        private static void DeleteFromHierarchyTable(string getId)
        {
            try
            {
                var inModal = new TransDocApprovalHierarchy(getId);
                inModal.DeleteObj(getId);
            }
            catch (Exception ex)
            {
                addtoErrorLog(Convert.ToInt32(getId), ex.Message, "RemovefromMiddleDb", "Sale Order", "Could not Delete data", "", "");
                throw;
            }
        }

        /// <summary>
        /// Records a pending approval entry for approvalID on document getId. Callers pass a
        /// payment method, an expense line type or a field approval type as the third argument, and
        /// it lands in DOCTYPE. Failures are logged, which needs a numeric getId, and then rethrown
        /// so the calling flow stops.
        /// </summary>
        private static void addtoApprovalLog(string approvalID, string getId, string paymentType)
        {
            try
            {
                // LEVEL is always empty and CREATEDATE uses the server's local clock.
                var logDetails = new LGAPPROVALS
                {
                    APPROVERID = approvalID,
                    DOCID = getId,
                    DOCTYPE = paymentType,
                    LEVEL = "",
                    STATUS = "PENDING",
                    REMARKS = "In Process",
                    CREATEDATE = DateTime.Now
                };
                logDetails.AddData();
            }
            catch (Exception ex)
            {
                addtoErrorLog(Convert.ToInt32(getId), ex.Message, "addtoApprovalLog", "Sale Order", "Could not add data in Approval Log", "", "");
                throw;
            }
        }

        /// <summary>
        /// Writes one ERRORLOG row. The catch only rethrows, so a failed write reaches whoever
        /// called, even from inside that caller's own catch block.
        /// </summary>
        public static void addtoErrorLog(int iD, string error, string function, string doctype, string remarks, string user, string query)
        {
            try
            {
                // query may be null and is then stored as "Cannot Found". error must not be null,
                // because Replace below would throw.
                if (query == null)
                {
                    query = "Cannot Found";
                }
                // Only error and query have single quotes changed to backticks; function, doctype,
                // remarks and user are stored as given. EVENTDATETIME is the long time string in
                // the server's culture.
                error = error.Replace("'", "`");
                query = query.Replace("'", "`");
                var errorlog = new ERRORLOG
                {
                    DOCID = Convert.ToString(iD),
                    ERROR = error,
                    FUNCTION = function,
                    DOCTYPE = doctype,
                    REMARKS = remarks,
                    USERID = user,
                    STATUS = "Exist",
                    CREATEDATE = DateTime.Now,
                    EVENTDATETIME = DateTime.Now.ToLongTimeString(),
                    QUERY = query
                };

                errorlog.AddData();
            }
            catch (Exception)
            {
                throw;
            }
        }

        /// <summary>
        /// Writes the TrnsSaleOrder copy keyed by the hierarchy ID, then asks OrderPostedTRNS
        /// whether it took. That call returns "True", "False", or anything else, which is treated
        /// as the id of an incomplete copy. "False" or an incomplete copy triggers one retry with
        /// retried set, and the retry cannot retry again. Trace: "False" leads to a retry; if the
        /// retry gets "True", the result is true; if it gets "False" again, !retried short-circuits
        /// and the result is false.
        /// </summary>
        public static bool addtoSapTable(string transDocApprovalHierarchy, SaleOrderModel saleorder, bool retried = false)
        {
            try
            {
                var C = new SqlController();

                // A missing branch (0) or an empty warehouse is logged and returns false. A null
                // warehouse makes Equals throw, and the catch logs that and returns false.
                // transDocApprovalHierarchy must be numeric text for these log calls.
                var branch = C.GetDealerBranch(saleorder.CardCode);
                var warehouse = C.GetDefaultWarehouse(branch);
                if (branch == 0)
                {
                    addtoErrorLog(Convert.ToInt32(transDocApprovalHierarchy), "No Branch found", "addtoSapTable", "Sale Order", "Could not add data in TRNSSALEORDER table", saleorder.UserCode, "");
                    return false;
                }
                if (warehouse.Equals(""))
                {
                    addtoErrorLog(Convert.ToInt32(transDocApprovalHierarchy), "No Warehouse found", "addtoSapTable", "Sale Order", "Could not add data in TRNSSALEORDER table", saleorder.UserCode, "");
                    return false;
                }

                var saleOrderCopy = new TrnsSaleOrder(transDocApprovalHierarchy, saleorder, branch, warehouse);
                var isAdded = saleOrderCopy.AddObj();
                // A false AddObj returns false without an error log entry.
                if (!isAdded)
                {
                    return false;
                }
                var Posted = C.OrderPostedTRNS(saleorder, transDocApprovalHierarchy);
                if (Posted.Equals("True"))
                {
                    return true;
                }

                if (Posted.Equals("False"))
                {
                    return !retried && addtoSapTable(transDocApprovalHierarchy, saleorder, true);
                }
                else
                {
                    // The incomplete copy whose id came back is deleted before the single retry
                    // adds a new copy.
                    var incompleteCopy = new TrnsSaleOrder(Posted);
                    incompleteCopy.DeleteObj(Posted);
                    return !retried && addtoSapTable(transDocApprovalHierarchy, saleorder, true);
                }
            }
            catch (Exception ex)
            {
                addtoErrorLog(Convert.ToInt32(transDocApprovalHierarchy), ex.Message, "addtoSapTable", "Sale Order", "Could not add data in TRNSSALEORDER table", saleorder.UserCode, "");
                return false;
            }
        }

        /// <summary>
        /// Applies an approver's decision on a sale order or credit memo. input is an
        /// ApprovalDocModel whose JSONSTRING holds the order, and FKID is the hierarchy row id. The
        /// current detail row is updated first. On ACCEPTED, the next approver gets a new detail
        /// row and a push, and the user code in the order JSON gets a closing localized notice. Any
        /// other status closes the hierarchy row as rejected. Returns true when it runs to the end,
        /// or false after logging an exception.
        /// </summary>
        public static bool Add_Next_approval(string input, string SapUserID, string AndroidVersion)
        {
            var C = new SqlController();
            var ID = "";
            var Title = "";
            var Msg = "";
            var UserCode = "";
            try
            {
                ApprovalDocModel forDetails = Newtonsoft.Json.JsonConvert.DeserializeObject<ApprovalDocModel>(input);
                var JsonBasedInModel = new TransDocApprovalHierarchyDetails(forDetails, AndroidVersion);
                JsonBasedInModel.UpdateData();
                // A non-empty PaymentMethod from the approver is stored as FREETEXT on the
                // hierarchy row keyed by FKID, before any routing.
                if (!string.IsNullOrEmpty(forDetails.PaymentMethod))
                {
                    var inModel = new TransDocApprovalHierarchy()
                    {
                        FREETEXT = forDetails.PaymentMethod,
                        USERID = forDetails.UserCode
                    };
                    inModel.UpdateObj(forDetails.FKID);
                }
                try
                {
                    // JSONSTRING is read as a SaleOrderModel for credit memos too, so that JSON
                    // must deserialize into it. Attachments longer than 500 characters are
                    // replaced by the result of Base64ToUrl; 500 or fewer are kept. The approver's
                    // remarks replace the order's, and the rewritten JSON is what the later detail
                    // rows are built from.
                    var order = Newtonsoft.Json.JsonConvert.DeserializeObject<SaleOrderModel>(forDetails.JSONSTRING);
                    if (!string.IsNullOrEmpty(order.Attachment) && order.Attachment.Length > 500)
                    {
                        order.Attachment = SaveMedia.Base64ToUrl(order.Attachment);
                    }
                    order.Remarks = forDetails.Remarks;
                    forDetails.JSONSTRING = Newtonsoft.Json.JsonConvert.SerializeObject(order);
                    UserCode = order.UserCode;
                    ID = order.UserCode;
                }
                catch (Exception ex)
                {
                    throw ex;
                }

                // The status check is case-insensitive, and DocStatus must not be null. The
                // document type comes from the stored hierarchy row by FKID, not from the input.
                if (forDetails.DocStatus.ToUpper().Equals("ACCEPTED"))
                {
                    var DocType = C.GetDocType(forDetails.FKID);
                    // If the document type is neither a sale order nor a credit memo, nothing is
                    // routed. Title and Msg then stay empty, the final notification still goes
                    // out, and true is returned.
                    if (DocType.Equals("SO") || DocType.Equals("Sale Order"))
                    {
                        var dyModel = Newtonsoft.Json.JsonConvert.DeserializeObject<SaleOrderModel>(forDetails.JSONSTRING);

                        // PaymentMethod must be non-null on acceptance, because Equals on null
                        // throws and the method returns false. "Paid" must match exactly, while
                        // "cash" matches in any case. Both go to the department supervisor looked
                        // up with FKID, followed by an approval log, a push and a new detail row
                        // for that supervisor.
                        if (forDetails.PaymentMethod.Equals("Paid") || forDetails.PaymentMethod.ToUpper().Equals("CASH"))
                        {
                            ApprovalNameModel ManagerDetail = new ApprovalNameModel();
                            if (forDetails.PaymentMethod.Equals("Paid"))
                            {
                                var Department = C.GetDepartment(int.Parse(SapUserID));
                                ManagerDetail = C.GetSupervisor(forDetails.PaymentMethod, Department, int.Parse(SapUserID), forDetails.FKID);
                                addtoApprovalLog(ManagerDetail.ApprovalID, forDetails.FKID, forDetails.PaymentMethod);
                                Title = "Order Alert";
                                Msg = " M/S " + dyModel.CardName + " has posted an order of RS." + dyModel.GrandTotal +
                                       " please Approve/Reject it for further processing.“Always Striving for better services” Calmevan group Pakistan";

                                ID = ManagerDetail.ApprovalID;

                                NotificationsHelper.SendPushNotificationSingle("E", "HANA", Title, Msg, ID);
                            }
                            else if (forDetails.PaymentMethod.ToUpper().Equals("CASH"))
                            {
                                var Department = C.GetDepartment(int.Parse(SapUserID));
                                ManagerDetail = C.GetSupervisor(forDetails.PaymentMethod, Department, int.Parse(SapUserID), forDetails.FKID);
                                addtoApprovalLog(ManagerDetail.ApprovalID, forDetails.FKID, forDetails.PaymentMethod);
                                Title = "Order Alert";
                                Msg = " M/S " + dyModel.CardName + " has posted an order of RS." + dyModel.GrandTotal +
                                       " please Approve/Reject it for further processing.“Always Striving for better services” Calmevan group Pakistan";
                                ID = ManagerDetail.ApprovalID;
                                NotificationsHelper.SendPushNotificationSingle("E", "HANA", Title, Msg, ID);
                            }

                            // Failures in the re-serialization below are swallowed, so AddData
                            // still runs.
                            JsonBasedInModel = new TransDocApprovalHierarchyDetails(forDetails, ManagerDetail, AndroidVersion);
                            try
                            {
                                var order = Newtonsoft.Json.JsonConvert.DeserializeObject<SaleOrderModel>(forDetails.JSONSTRING);

                                order.Remarks = forDetails.Remarks;
                                forDetails.JSONSTRING = Newtonsoft.Json.JsonConvert.SerializeObject(order);
                            }
                            catch (Exception)
                            {
                            }
                            JsonBasedInModel.AddData();
                        }
                        else
                        {
                            // Other payment methods: territory "-1" goes straight to the
                            // supervisor. Otherwise a bl or sbl designation on
                            // forDetails.UserCode, or a next manager designated head, also goes to
                            // the supervisor, and everything else goes to the next manager.
                            // SapUserID must parse as int on the supervisor paths.
                            var Territory = C.GetManagerTerritry(forDetails.UserCode);
                            if (Territory.Equals("-1"))
                            {
                                var Department = C.GetDepartment(int.Parse(SapUserID));
                                var ManagerDetail = C.GetSupervisor(forDetails.PaymentMethod, Department, int.Parse(SapUserID), forDetails.FKID);

                                addtoApprovalLog(ManagerDetail.ApprovalID, forDetails.FKID, forDetails.PaymentMethod);
                                Title = "Order Alert";
                                Msg = " M/S " + dyModel.CardName + " has posted an order of RS." + dyModel.GrandTotal +
                                       " please Approve/Reject it for further processing.“Always Striving for better services” Calmevan group Pakistan";
                                ID = ManagerDetail.ApprovalID;
                                NotificationsHelper.SendPushNotificationSingle("E", "HANA", Title, Msg, ID);

                                JsonBasedInModel = new TransDocApprovalHierarchyDetails(forDetails, ManagerDetail, AndroidVersion);

                                JsonBasedInModel.AddData();
                            }
                            else
                            {
                                ApprovalNameModel NextManager = C.EmpNextManager(forDetails.UserCode);
                                // A null next manager counts as head, which takes the supervisor
                                // branch, so NextManager is only dereferenced when it exists.
                                var nmanagerDesignation = NextManager == null ? "head" : new SqlController().GetUserDesignation(NextManager.ApprovalID);
                                var Designation = new SqlController().GetUserDesignation(forDetails.UserCode);
                                if (Designation.ToLower() == "bl" || Designation.ToLower() == "sbl" || nmanagerDesignation.ToLower() == "head")
                                {
                                    var Department = C.GetDepartment(int.Parse(SapUserID));
                                    var ManagerDetail = C.GetSupervisor(forDetails.PaymentMethod, Department, int.Parse(SapUserID), forDetails.FKID);

                                    addtoApprovalLog(ManagerDetail.ApprovalID, forDetails.FKID, forDetails.PaymentMethod);
                                    Title = "Order Alert";
                                    Msg = " M/S " + dyModel.CardName + " has posted an order of RS." + dyModel.GrandTotal +
                                           " please Approve/Reject it for further processing.“Always Striving for better services” Calmevan group Pakistan";
                                    ID = ManagerDetail.ApprovalID;
                                    NotificationsHelper.SendPushNotificationSingle("E", "HANA", Title, Msg, ID);
                                    JsonBasedInModel = new TransDocApprovalHierarchyDetails(forDetails, ManagerDetail, AndroidVersion);
                                    JsonBasedInModel.AddData();
                                }
                                else
                                {
                                    JsonBasedInModel = new TransDocApprovalHierarchyDetails(forDetails, NextManager, AndroidVersion);
                                    JsonBasedInModel.AddData();
                                    Title = "Order Alert";
                                    Msg = " M/S " + dyModel.CardName + " has posted an order of RS." + dyModel.GrandTotal +
                                           " please Approve/Reject it for further processing.“Always Striving for better services” Calmevan group Pakistan";
                                    ID = NextManager.ApprovalID;
                                    NotificationsHelper.SendPushNotificationSingle("E", "HANA", Title, Msg, ID);
                                }
                            }
                        }

                        // After the approver is notified, Title and Msg are replaced with
                        // localized text about this order. That text is sent at the end to the
                        // user code taken from the order JSON.
                        Title = "آرڈر الرٹ";

                        Msg = " میسرز" + dyModel.CardName + " آپ کا آرڈر" + dyModel.DocNum + "موصول ہو گیا ہے اور آپکی انوائس کے بنتے ہی آپ کو مطلع کر دیا جائے گا۔ہمیشہ بہتر سروسز کے لئےکوشاں|الفا ٹریڈرز| ";
                    }
                    else if (DocType.ToUpper().Equals("Credit Memo".ToUpper()) )
                    {
                        // Credit memos route like the non-cash sale order path, with two
                        // differences: territory "-1" is part of the same supervisor condition,
                        // and the supervisor is looked up with the fixed type "Credit Memo". Only
                        // the supervisor path writes an approval log.
                        var dyModel = Newtonsoft.Json.JsonConvert.DeserializeObject<SaleOrderModel>(forDetails.JSONSTRING);

                       var Territory = C.GetManagerTerritry(forDetails.UserCode);
                        ApprovalNameModel NextManager = C.EmpNextManager(forDetails.UserCode);
                        var nmanagerDesignation = NextManager == null ? "head" : new SqlController().GetUserDesignation(NextManager.ApprovalID);
                        var Designation = new SqlController().GetUserDesignation(forDetails.UserCode);
                        if (Territory.Equals("-1") || Designation.ToLower() == "sbl" || Designation.ToLower() == "bl" || nmanagerDesignation.ToLower() == "head")
                        {
                            var Department = C.GetDepartment(int.Parse(SapUserID));
                            NextManager = C.GetSupervisor("Credit Memo", Department, int.Parse(SapUserID), forDetails.FKID);
                            JsonBasedInModel = new TransDocApprovalHierarchyDetails(forDetails, NextManager, AndroidVersion);
                            JsonBasedInModel.AddData();
                            string DocId = forDetails.FKID;
                            addtoApprovalLog(NextManager.ApprovalID, DocId, "Credit Memo");
                            Title = "Return Order Alert";
                            ID = NextManager.ApprovalID;
                            Msg = " M/S " + dyModel.CardName + " has posted a Return order.  please Approve/Reject it for further processing. “Always Striving for better services” Calmevan group Pakistan";
                        }
                        else
                        {
                            // EmpNextManager is called again here. A null result cannot reach this
                            // branch, because it sets the designation to head and takes the branch
                            // above.
                            NextManager = C.EmpNextManager(forDetails.UserCode);
                            JsonBasedInModel = new TransDocApprovalHierarchyDetails(forDetails, NextManager, AndroidVersion);
                            JsonBasedInModel.AddData();
                            Title = "Return Order Alert";
                            ID = NextManager.ApprovalID;
                            Msg = " M/S " + dyModel.CardName + " has posted a Return order.  please Approve/Reject it for further processing. “Always Striving for better services” Calmevan group Pakistan";
                        }
                        NotificationsHelper.SendPushNotificationSingle("E", "HANA", Title, Msg, ID);

                        // The approver was notified just above; Title and Msg now become the
                        // localized notice for the order's user.
                        Title = "پراڈکٹ ریٹرن الرٹ";

                        Msg = " میسرز" + dyModel.CardName + " پ کاپراڈکٹ ریٹرن آرڈر" + dyModel.DocNum + "موصول ہوچکا ہے۔ جس کا اندراج ہوتے ہی آپ کو مطلع کر دیا جائے گا۔ہمیشہ بہتر سروسز کے لئےکوشاں|الفا ٹریڈرز| ";
                    }
                }
                else
                {
                    // Any status other than ACCEPTED is treated as a rejection. The hierarchy row
                    // is closed as Complete/Rejected with the approver's user code, and the
                    // order's user gets a localized notice.
                    var inModel = new TransDocApprovalHierarchy()
                    {
                        DOCUMENTSTATE = DocState.Complete.ToString(),
                        DOCUMENTSTATUS = DocStatus.Rejected.ToString(),
                        USERID = forDetails.UserCode
                    };
                    inModel.UpdateObj(forDetails.FKID);
                    var order = Newtonsoft.Json.JsonConvert.DeserializeObject<SaleOrderModel>(forDetails.JSONSTRING);
                    Title = "آرڈر منسوخی الرٹ";

                    Msg = " میسرز" + order.CardName + " آپ کے دیے گئے آرڈر پر" + order.DocNum + "عمل درآمد ممکن نہیں۔ براہ مہربانی اپنے ایریا لیڈر سے رابطہ کریں۔ہمیشہ بہتر سروسز کے لئےکوشاں|الفا ٹریڈرز| ";
                }

                // UserCode was set from the order JSON at the start, so this closing notice goes
                // to the order's user, not to the approver.
                NotificationsHelper.SendPushNotificationSingle("E", "HANA", Title, Msg, UserCode);

                return true;
            }
            catch (Exception ex)
            {
                // Logs with document id 0 and SapUserID as the user, then returns false. The
                // detail row UpdateData may already have run before the failure.
                addtoErrorLog(0, ex.Message, "Add_Next_approval", "Sale Order", "Could not process data", SapUserID, "");
                return false;
            }
        }
        /// <summary>
        /// Expense counterpart of Add_Next_approval. The detail row is updated first. On ACCEPTED,
        /// an expense document gets its next approver, and the supervisor paths also write a new
        /// expense header and an approval log keyed by that header's ID. Other statuses close the
        /// hierarchy row as rejected. The user code in the expense JSON gets the final localized
        /// notice. Returns false after logging any exception.
        /// </summary>
        public static bool Add_Next_Expense_approval(string input, string SapUserID, string AndroidVersion)
        {
            var C = new SqlController();
            var Title = "";
            var Msg = "";
            var UserCode = "";
            try
            {
                // Regex.Unescape turns escape sequences in the raw input into their characters
                // before parsing; for example, a backslash followed by n becomes a newline. A
                // malformed escape throws, and the method returns false. Single quotes become
                // backticks afterwards.
                input = Regex.Unescape(input).Replace("'", "`");
                ApprovalDocModel objApprDoc = Newtonsoft.Json.JsonConvert.DeserializeObject<ApprovalDocModel>(input);
                var JsonBasedInModel = new TransDocApprovalHierarchyDetails(objApprDoc, AndroidVersion);

                JsonBasedInModel.UpdateData();
                // The expense JSON gets the approver's remarks and is written back into the model,
                // so the later detail rows and headers carry them.
                ExpenseJsonStrig JsonDetail = Newtonsoft.Json.JsonConvert.DeserializeObject<ExpenseJsonStrig>(objApprDoc.JSONSTRING);
                JsonDetail.Remarks = objApprDoc.Remarks;
                objApprDoc.JSONSTRING = Newtonsoft.Json.JsonConvert.SerializeObject(JsonDetail);
                UserCode = JsonDetail.UserCode;

                if (objApprDoc.DocStatus.ToUpper().Equals("ACCEPTED"))
                {
                    var DocType = C.GetDocType(objApprDoc.FKID);
                    if (DocType.Equals("EXP") || DocType.Equals("Expense"))
                    {
                        // Routing keys on the first expense line's TYPE, and an empty list throws.
                        // Mobile and Bilties (exact case) go to the department supervisor, with a
                        // new detail row, an expense header built from the approval document and
                        // an approval log on the header's ID.
                        if (JsonDetail.ExpensesDetails[0].TYPE == "Mobile" || JsonDetail.ExpensesDetails[0].TYPE == "Bilties")
                        {
                            var Department = C.GetDepartment(int.Parse(SapUserID));
                            var ManagerDetail = C.GetSupervisor(JsonDetail.ExpensesDetails[0].TYPE, Department, int.Parse(SapUserID), objApprDoc.FKID);

                            JsonBasedInModel = new TransDocApprovalHierarchyDetails(objApprDoc, ManagerDetail, AndroidVersion);
                            JsonBasedInModel.AddData();
                            TRNSEXPENSESHEADER nd = new TRNSEXPENSESHEADER(objApprDoc, JsonDetail, ManagerDetail);
                            nd.AddExpenseHeader();
                            var getId = nd.ID.ToString();
                            addtoApprovalLog(ManagerDetail.ApprovalID, getId, JsonDetail.ExpensesDetails[0].TYPE);

                        }
                        else
                        {
                            var Territory = C.GetManagerTerritry(objApprDoc.UserCode);
                            // For other types, an empty territory or one of the listed territory
                            // strings also goes straight to the supervisor, with the same three
                            // writes.
                            if (Territory == "" || Territory == "-2" || Territory == "6" || Territory == "7" || Territory == "8" || Territory == "9" || Territory == "10" || Territory == "4707")
                            {
                                var Department = C.GetDepartment(int.Parse(SapUserID));
                                var ManagerDetail = C.GetSupervisor(JsonDetail.ExpensesDetails[0].TYPE, Department, int.Parse(SapUserID), objApprDoc.FKID);

                                JsonBasedInModel = new TransDocApprovalHierarchyDetails(objApprDoc, ManagerDetail, AndroidVersion);
                                JsonBasedInModel.AddData();
                                TRNSEXPENSESHEADER nd = new TRNSEXPENSESHEADER(objApprDoc, JsonDetail, ManagerDetail);
                                nd.AddExpenseHeader();
                                var getId = nd.ID.ToString();
                                addtoApprovalLog(ManagerDetail.ApprovalID, getId, JsonDetail.ExpensesDetails[0].TYPE);
                            }
                            else
                            {
                                var max = C.GetMaxIDHana();
                                ApprovalNameModel NextManager = C.EmpNextManager(objApprDoc.UserCode);
                                var nmanagerDesignation = NextManager == null ? "head" : new SqlController().GetUserDesignation(NextManager.ApprovalID);
                                var Designation = new SqlController().GetUserDesignation(objApprDoc.UserCode);
                                // Remaining cases: a bl or sbl designation, or a head next manager
                                // (including none), goes to the supervisor with a header and a
                                // log. Otherwise only a detail row for the next manager is added,
                                // and no header is written.
                                if (Designation.ToLower() == "bl" || Designation.ToLower() == "sbl" || nmanagerDesignation.ToLower() == "head")
                                {
                                    var Department = C.GetDepartment(int.Parse(SapUserID));
                                    var ManagerDetail = C.GetSupervisor(JsonDetail.ExpensesDetails[0].TYPE, Department, int.Parse(SapUserID), objApprDoc.FKID);

                                    JsonBasedInModel = new TransDocApprovalHierarchyDetails(objApprDoc, ManagerDetail, AndroidVersion);
                                    JsonBasedInModel.AddData();
                                    TRNSEXPENSESHEADER nd = new TRNSEXPENSESHEADER(objApprDoc, JsonDetail, ManagerDetail);
                                    nd.AddExpenseHeader();
                                    var getId = nd.ID.ToString();
                                    addtoApprovalLog(ManagerDetail.ApprovalID, getId, JsonDetail.ExpensesDetails[0].TYPE);
                                }
                                else
                                {
                                    JsonBasedInModel = new TransDocApprovalHierarchyDetails(objApprDoc, NextManager, AndroidVersion);
                                    JsonBasedInModel.AddData();
                                }
                            }
                        }
                    }

                    // Every accepted expense ends with a localized notice containing DocNum, sent
                    // to the expense's user code. This includes expenses whose doc type is neither
                    // EXP nor Expense.
                    Title = "اخراجات الرٹ";

                    Msg = JsonDetail.DocNum + "موصول ہو گیا ہے ہمیشہ بہتر سروسز کے لئےکوشاں|الفا ٹریڈرز| ";

                }
                else //rejected
                {
                    // Rejection closes the hierarchy row as Complete/Rejected; no expense header
                    // is written.
                    var inModel = new TransDocApprovalHierarchy()
                    {
                        DOCUMENTSTATE = DocState.Complete.ToString(),
                        DOCUMENTSTATUS = DocStatus.Rejected.ToString(),
                        USERID = objApprDoc.UserCode
                    };
                    inModel.UpdateObj(objApprDoc.FKID);
                    Title = "اخراجات منسوخی الرٹ";

                    Msg = " الفا ٹریڈرز ہمیشہ بہتر سروسز کے لئےکوشاں۔ براہ مہربانی اپنے ایریا لیڈر سے رابطہ کریں۔عمل درآمد ممکن نہیں " + JsonDetail.DocNum + " آپ کے دیے گئے آرڈر پر";
                }
                NotificationsHelper.SendPushNotificationSingle("E", "HANA", Title, Msg, UserCode);

                return true;
            }
            catch (Exception ex)
            {
                addtoErrorLog(0, ex.Message, "Add_Next_approval", "Sale Order", "Could not process data", SapUserID, "");
                return false;
            }
        }
        /// <summary>
        /// Applies an approver's decision on a WeeklyMeeting, RoutePlan, EIVisit, Demo, Attendance
        /// or Leave document. DocType picks the main table name, approval type and title used
        /// below. On acceptance, the ApprovalLevel app setting decides: "First" closes the document
        /// at this approver, "Multi" passes it up the chain, and Demo always uses the chain logic.
        /// Under "First", Attendance and Leave are posted through the API client and set back to
        /// Pending if it answers status "0". Returns false on that answer or after logging an
        /// exception, and true otherwise.
        /// </summary>
        public static bool Add_Next_approval_FieldActivity(string DocType,string input, string SapUserID, string AndroidVersion)
        {
            string DocumentId = "";
            string ApprovalType = "";
            string MainDocTable = "";
            var C = new SqlController();         
            var Title = "";
            var Msg = "";
            string UserCode = "";
            string CreatedBy = "";

            try
            {

                ApprovalDocModel forDetails = Newtonsoft.Json.JsonConvert.DeserializeObject<ApprovalDocModel>(input);
                DocumentId = forDetails.FKID;
                var JsonBasedInModel = new TransDocApprovalHierarchyDetails(forDetails, AndroidVersion);
                JsonBasedInModel.UpdateData();

               
                // The next manager is looked up from the approver's user code before any branch. A
                // null result is recorded as designation head, which sends the later checks into
                // the supervisor branches, and the rejection path uses ?. for the same reason.
                ApprovalNameModel NextManager = C.EmpNextManager(forDetails.UserCode);
                var nmanagerDesignation = NextManager == null ? "head" : new SqlController().GetUserDesignation(NextManager.ApprovalID);

                // For types other than Attendance, Leave and Demo, the notification recipient is
                // the part of the document's CreatedBy before the first '-'. For example,
                // "E12-345" gives "E12", and a value without '-' is used whole. Attendance and
                // Leave set it later from their arrays, and Demo sets it only when a next manager
                // is found.
                if (DocType != "Attendance" & DocType != "Leave" & DocType != "Demo")
                {
                    CreatedBy = Newtonsoft.Json.JsonConvert.DeserializeObject<FieldActivityModel>(forDetails.JSONSTRING).CreatedBy.Split('-')[0];
                }
               

                // An unknown DocType matches no case, so MainDocTable, ApprovalType and Title stay
                // empty. The code below still runs with those empty values.
                switch (DocType)
                {
                    case "WeeklyMeeting":
                        MainDocTable = "TRNSMEETINGPLAN";
                        ApprovalType = "Weekly Meeting Approval";
                        Title = "Weekly Meeting Alert";

                        break;
                    case "RoutePlan":
                        MainDocTable = "TRNSROUTEPLANWEEKLY";
                        ApprovalType = "Route Plan Approval";
                        Title = "Route Plan Alert";
                        break;
                    case "EIVisit":
                        MainDocTable = "TRNSEIVISITPLAN";
                        ApprovalType = "EI Visit Approval";
                        Title = "EI Visit Alert";
                        break;
                    case "Demo":
                        MainDocTable = "TRNSDEMO";
                        ApprovalType = "Demo Request Approval";
                        Title = "Demo Alert";
                        break;
                    case "Attendance":
                        MainDocTable = "ATTANDENCE";
                        ApprovalType = "Attendance Approval";
                        Title = "Attendance Alert";
                        break;
                    case "Leave":
                        MainDocTable = "TRANSLEAVE";
                        ApprovalType = "Leave Approval";
                        Title = "Leave Alert";
                        break;
                }

                if (forDetails.DocStatus.ToUpper().Equals("ACCEPTED"))
                {

                    // ApprovalLevel is read from appSettings on every call. Any other value, or a
                    // missing setting, skips both the "First" and "Multi" blocks; only Demo is
                    // then routed, and the other types are just notified.
                    var ApprovalLevel = ConfigurationManager.AppSettings["ApprovalLevel"];
                    if (ApprovalLevel == "First" & DocType != "Demo")
                    {
                        // Documents other than Leave and Attendance are closed as accepted here.
                        // Leave and Attendance are closed only after the API accepts them.
                        if (DocType != "Leave" & DocType != "Attendance")

                        {
                            var inModel = new TransDocApprovalHierarchy()
                            {
                                DOCUMENTSTATE = DocState.Complete.ToString(),
                                DOCUMENTSTATUS = DocStatus.Accepted.ToString(),
                                USERID = forDetails.UserCode
                            };
                            inModel.UpdateObj(forDetails.FKID);
                        }
                        if (DocType == "Attendance")
                        {

                            CalmevanAPICalls calmevanAPI = new CalmevanAPICalls();
                            var portalAnswer = calmevanAPI.Attendence($"{forDetails.JSONSTRING}");
                            ResponseModel jsonResponse = Newtonsoft.Json.JsonConvert.DeserializeObject<ResponseModel>(portalAnswer);
                            // A status of "0" from the API stops acceptance. The detail row is
                            // updated again with status Pending, the creator gets the API's
                            // message, and false is returned without closing the hierarchy row.
                            // The answer must deserialize into ResponseModel, or the outer catch
                            // logs and returns false.
                            if (jsonResponse.status == "0")
                            {
                                forDetails.DocStatus = "Pending";
                                var JsonBasedInModel1 = new TransDocApprovalHierarchyDetails(forDetails, AndroidVersion);
                                JsonBasedInModel1.UpdateData();
                                CreatedBy = Newtonsoft.Json.JsonConvert.DeserializeObject<ATTENDANCE[]>($"{forDetails.JSONSTRING}")[0].CREATEDBY;
                                NotificationsHelper.SendPushNotificationSingle("E", "HANA", Title, jsonResponse.message, CreatedBy);
                                return false;
                            }
                            else
                            {
                                // On success, the hierarchy row is closed as accepted, and the raw
                                // API answer becomes the notification body sent to the first
                                // attendance row's creator.
                                var inModel = new TransDocApprovalHierarchy()
                                {
                                    DOCUMENTSTATE = DocState.Complete.ToString(),
                                    DOCUMENTSTATUS = DocStatus.Accepted.ToString(),
                                    USERID = forDetails.UserCode
                                };
                                inModel.UpdateObj(forDetails.FKID);
                                var attendance = Newtonsoft.Json.JsonConvert.DeserializeObject<ATTENDANCE[]>($"{forDetails.JSONSTRING}");
                                Title = "Attendance Alert";
                                Msg = portalAnswer;
                                CreatedBy = attendance[0].CREATEDBY;
                                NotificationsHelper.SendPushNotificationSingle("E", "HANA", Title, Msg, CreatedBy);
                            }
                        }
                        else if (DocType == "Leave")
                        {

                            // Leave mirrors Attendance: it uses the Leave API call and takes the
                            // first LeaveRequest's CreatedBy as the recipient.
                            CalmevanAPICalls calmevanAPI = new CalmevanAPICalls();
                            var portalAnswer = calmevanAPI.Leave($"{forDetails.JSONSTRING}");
                            ResponseModel jsonResponse = Newtonsoft.Json.JsonConvert.DeserializeObject<ResponseModel>(portalAnswer);
                            if (jsonResponse.status == "0")
                            {
                                forDetails.DocStatus = "Pending";
                                var JsonBasedInModel1 = new TransDocApprovalHierarchyDetails(forDetails, AndroidVersion);
                                JsonBasedInModel1.UpdateData();
                                CreatedBy = Newtonsoft.Json.JsonConvert.DeserializeObject<LeaveRequest[]>($"{forDetails.JSONSTRING}")[0].CreatedBy;
                                NotificationsHelper.SendPushNotificationSingle("E", "HANA", Title, jsonResponse.message, CreatedBy);
                                return false;
                            }
                            else
                            {
                                var inModel = new TransDocApprovalHierarchy()
                                {
                                    DOCUMENTSTATE = DocState.Complete.ToString(),
                                    DOCUMENTSTATUS = DocStatus.Accepted.ToString(),
                                    USERID = forDetails.UserCode
                                };
                                inModel.UpdateObj(forDetails.FKID);
                                var leaves = Newtonsoft.Json.JsonConvert.DeserializeObject<LeaveRequest[]>($"{forDetails.JSONSTRING}");
                                Title = "Leave Alert";
                                Msg = portalAnswer;
                                CreatedBy = leaves[0].CreatedBy;
                                NotificationsHelper.SendPushNotificationSingle("E", "HANA", Title, Msg, CreatedBy);
                            }
                        }
                        else
                        {
                            try
                            {
                                // Other field documents under "First" set the main table row
                                // straight to Approved, with an empty approver id and name.
                                C.UpdateMainDoc(MainDocTable, "", "", DocumentId, "Approved");
                            }
                            catch (Exception ex)
                            {
                                throw ex;
                            }
                        }
                    }

                    else if (ApprovalLevel == "Multi" & DocType != "Demo")
                    {
                        var DocTypeidentify = C.GetDocType(forDetails.FKID);
                        var Territory = C.GetManagerTerritry(forDetails.UserCode);
                        var designation = new SqlController().GetUserDesignation(forDetails.UserCode);
                        // Multi level: when the approver's designation is bl or sbl, or their next
                        // manager is head or missing, the field-activity supervisor for
                        // ApprovalType becomes the next approver.
                        if (designation.ToLower() == "bl" || designation.ToLower() == "sbl" || nmanagerDesignation.ToLower() == "head")
                        {
                            var Department = C.GetDepartment(int.Parse(SapUserID));
                            ApprovalNameModel ManagerDetail = C.GetSupervisorFieldActivity(ApprovalType, Department, int.Parse(SapUserID), forDetails.FKID);
                            // A supervisor found by name gets an approval log and a detail row,
                            // and the main row is marked Custom with that supervisor's id and
                            // name.
                            if (!string.IsNullOrEmpty(ManagerDetail.ApprovalName))
                            {
                                addtoApprovalLog(ManagerDetail.ApprovalID, forDetails.FKID, ApprovalType);
                                JsonBasedInModel = new TransDocApprovalHierarchyDetails(forDetails, ManagerDetail, AndroidVersion);
                                JsonBasedInModel.AddData();
                                try
                                {
                                    C.UpdateMainDoc(MainDocTable, ManagerDetail.ApprovalID, ManagerDetail.ApprovalName, DocumentId, "Custom");
                                }
                                catch (Exception ex)
                                {
                                    throw ex;
                                }
                            }
                            else
                            {
                                // No supervisor name means the chain ends here. This update closes
                                // the hierarchy row as accepted without setting USERID, and the
                                // main row is marked Accepted with approver id "-1".
                                var inModel = new TransDocApprovalHierarchy()
                                {
                                    DOCUMENTSTATE = DocState.Complete.ToString(),
                                    DOCUMENTSTATUS = DocStatus.Accepted.ToString()
                                };
                                inModel.UpdateObj(forDetails.FKID);
                                try
                                {
                                    C.UpdateMainDoc(MainDocTable, "-1", "", DocumentId, "Accepted");
                                }
                                catch (Exception ex)
                                {
                                    throw ex;
                                }
                            }
                        }
                        else
                        {
                            // Otherwise the document moves to the next manager if that manager has
                            // an id, and the main row is marked Pending. Without an id, the
                            // hierarchy row is closed and the main row is marked Accepted.
                            if (!string.IsNullOrEmpty(NextManager.ApprovalID))
                            {
                                JsonBasedInModel = new TransDocApprovalHierarchyDetails(forDetails, NextManager, AndroidVersion);
                                JsonBasedInModel.AddData();
                                // CreatedBy is reused as the recipient, so the final notification
                                // goes to the next manager rather than to the document's creator.
                                CreatedBy = NextManager.ApprovalID;
                                try
                                {
                                    C.UpdateMainDoc(MainDocTable, NextManager.ApprovalID, NextManager.ApprovalName, DocumentId, "Pending");
                                }
                                catch (Exception ex)
                                {
                                    throw ex;
                                }
                            }
                            else
                            {
                                var inModel = new TransDocApprovalHierarchy()
                                {
                                    DOCUMENTSTATE = DocState.Complete.ToString(),
                                    DOCUMENTSTATUS = DocStatus.Accepted.ToString(),
                                    USERID = forDetails.UserCode
                                };
                                inModel.UpdateObj(forDetails.FKID);
                                try
                                {
                                    C.UpdateMainDoc(MainDocTable, NextManager.ApprovalID, NextManager.ApprovalName, DocumentId, "Accepted");
                                }
                                catch (Exception ex)
                                {
                                    throw ex;
                                }
                            }
                        }
                    }
                    // Demo runs whatever ApprovalLevel is set to. It routes like Multi, except
                    // that a supervisor found by name marks the main row Pending instead of
                    // Custom.
                    if (DocType == "Demo")
                    {
                        var DocTypeidentify = C.GetDocType(forDetails.FKID);
                        var Territory = C.GetManagerTerritry(forDetails.UserCode);
                        var designation = new SqlController().GetUserDesignation(forDetails.UserCode);
                        if (designation.ToLower() == "bl" || designation.ToLower() == "sbl" || nmanagerDesignation.ToLower() == "head")
                        {
                            var Department = C.GetDepartment(int.Parse(SapUserID));
                            ApprovalNameModel ManagerDetail = C.GetSupervisorFieldActivity(ApprovalType, Department, int.Parse(SapUserID), forDetails.FKID);
                            if (!string.IsNullOrEmpty(ManagerDetail.ApprovalName))
                            {
                                addtoApprovalLog(ManagerDetail.ApprovalID, forDetails.FKID, ApprovalType);
                                JsonBasedInModel = new TransDocApprovalHierarchyDetails(forDetails, ManagerDetail, AndroidVersion);
                                JsonBasedInModel.AddData();
                                try
                                {
                                    C.UpdateMainDoc(MainDocTable, ManagerDetail.ApprovalID, ManagerDetail.ApprovalName, DocumentId, "Pending");
                                }
                                catch (Exception ex)
                                {
                                    throw ex;
                                }
                            }
                            else
                            {
                                var inModel = new TransDocApprovalHierarchy()
                                {
                                    DOCUMENTSTATE = DocState.Complete.ToString(),
                                    DOCUMENTSTATUS = DocStatus.Accepted.ToString()
                                };
                                inModel.UpdateObj(forDetails.FKID);
                                try
                                {
                                    C.UpdateMainDoc(MainDocTable, "-1", "", DocumentId, "Accepted");
                                }
                                catch (Exception ex)
                                {
                                    throw ex;
                                }
                            }
                        }
                        else
                        {
                            if (!string.IsNullOrEmpty(NextManager.ApprovalID))
                            {
                                JsonBasedInModel = new TransDocApprovalHierarchyDetails(forDetails, NextManager, AndroidVersion);
                                JsonBasedInModel.AddData();
                                CreatedBy = NextManager.ApprovalID;
                                try
                                {
                                    C.UpdateMainDoc(MainDocTable, NextManager.ApprovalID, NextManager.ApprovalName, DocumentId, "Pending");
                                }
                                catch (Exception ex)
                                {
                                    throw ex;
                                }
                            }
                            else
                            {
                                var inModel = new TransDocApprovalHierarchy()
                                {
                                    DOCUMENTSTATE = DocState.Complete.ToString(),
                                    DOCUMENTSTATUS = DocStatus.Accepted.ToString(),
                                    USERID = forDetails.UserCode
                                };
                                inModel.UpdateObj(forDetails.FKID);
                                try
                                {
                                    C.UpdateMainDoc(MainDocTable, NextManager.ApprovalID, NextManager.ApprovalName, DocumentId, "Accepted");
                                }
                                catch (Exception ex)
                                {
                                    throw ex;
                                }
                            }
                        }
                    }
                    // Attendance keeps the message set in its branch. Every other accepted type
                    // gets a generic approved message naming the approver's user code.
                    if(DocType!= "Attendance")
                    Msg = DocType + " " + DocumentId + " has been approved by your manager " + forDetails.UserCode;
                }
                else
                {
                    // Rejection closes the hierarchy row for every type. Non-attendance types also
                    // mark the main row Rejected, and ?. passes nulls when there is no next
                    // manager.
                    var inModel = new TransDocApprovalHierarchy()
                    {
                        DOCUMENTSTATE = DocState.Complete.ToString(),
                        DOCUMENTSTATUS = DocStatus.Rejected.ToString(),
                        USERID = forDetails.UserCode
                    };
                    inModel.UpdateObj(forDetails.FKID);
                    if (DocType != "Attendance")
                    {
                        try
                        {

                            C.UpdateMainDoc(MainDocTable, NextManager?.ApprovalID, NextManager?.ApprovalName, DocumentId, "Rejected");
                        }
                        catch (Exception ex)
                        {
                            throw ex;
                        }
                        Msg = DocType + " " + DocumentId + "has been rejected by your manager " + forDetails.UserCode;
                    }
                    else
                    {
                        // Attendance rejection writes no main row. The recipient is the first
                        // attendance row's creator, and the message names the next manager, or
                        // nothing if there is none.
                        var attendance = Newtonsoft.Json.JsonConvert.DeserializeObject<ATTENDANCE[]>($"{forDetails.JSONSTRING}");
                        Title = "Attendance Alert";
                        Msg = DocType + " has been rejected by " + NextManager?.ApprovalName;
                        CreatedBy = attendance[0].CREATEDBY;
                    }
                }
                // One final notification is sent to CreatedBy as set by the branch taken. For Demo
                // it is empty when no next manager id was found.
                NotificationsHelper.SendPushNotificationSingle("E", "HANA", Title, Msg, CreatedBy);
            }
            catch (Exception ex)
            {
                addtoErrorLog(0, ex.Message, "Add_Next_approval", DocType, "Could not process data", SapUserID, "");
                // Any exception, including those rethrown from UpdateMainDoc, is logged with this
                // DocType and returns false. Hierarchy and detail updates made before the failure
                // stay in place.
                return false;
            }


            return true;
        }

        /// <summary>
        /// Forwards queued notification rows. Each row's U_DocType is the title and its four
        /// message parts form the body. Each row goes to U_User and, when getALOfDealor returns an
        /// object, also to that object's ApprovalID. The table is updated for the whole list only
        /// after every row is sent; an exception partway through is logged and the update is
        /// skipped.
        /// </summary>
        public static void GetSAPNotification()
        {

            SqlController C = new SqlController();
            try
            {
                var Title = "";
                var Msg = "";
                var T1 = "";
                var T2 = "";
                var T3 = "";
                var T4 = "";
                var SapUserID = "";
                List<SapNotification> SAPResult = C.GetNotificationsfromTable();
                if (SAPResult != null && SAPResult.Count > 0)
                {
                    for (int i = 0; SAPResult.Count > i; i++)
                    {
                        Title = SAPResult[i].U_DocType;
                        // The parts are reset for each row, so a null part does not carry text
                        // over from the previous row.
                        T1 = T2 = T3 = T4 = "";

                        if (SAPResult[i].U_Msg1 != null)
                            T1 = SAPResult[i].U_Msg1;

                        if (SAPResult[i].U_Msg2 != null)
                            T2 = SAPResult[i].U_Msg2;

                        if (SAPResult[i].U_Msg3 != null)
                            T3 = SAPResult[i].U_Msg3;

                        if (SAPResult[i].U_Msg4 != null)
                            T4 = SAPResult[i].U_Msg4;


                        // Parts are joined with single spaces even when empty. For example, U_Msg1
                        // "A", U_Msg2 null, U_Msg3 "B" and U_Msg4 null give "A  B ", with a double
                        // space and a trailing space.
                        Msg = T1 + " " + T2 + " " + T3 + " " + T4;
                        SapUserID = SAPResult[i].U_User;
                        NotificationsHelper.SendPushNotificationSingle("E", "HANA", Title, Msg, SapUserID);
                        // send notification to approval link start
                        ApprovalNameModel AL = C.getALOfDealor(SapUserID);
                        if (AL != null)
                        {
                            NotificationsHelper.SendPushNotificationSingle("E", "HANA", Title, Msg, AL.ApprovalID);

                        }
                        //send notification to approval link end  
                    }
                    C.UpdateNotificationTable(SAPResult);
                }
            }
            catch (Exception ex)
            {
                global::Helper.ErrorHandler.errorLog(ex, "");
            }
        }

        /// <summary>
        /// Stored by name through ToString in DOCUMENTSTATE, so renaming a member changes the
        /// stored values.
        /// </summary>
        public enum DocState
        {
            Complete,
            InProgress,
            Draft
        }

        /// <summary>
        /// Written to DOCUMENTSTATUS by name. The approval methods set Accepted or Rejected.
        /// </summary>
        public enum DocStatus
        {
            Accepted,
            Rejected,
            Pending,
            Draft
        }

        /// <summary>
        /// Passed to TransDocApprovalHierarchy as text: DealorToAL for user type D submissions, and
        /// ToSalesAccount for CASH and the other non-credit sale orders.
        /// </summary>
        public enum DocStages
        {
            DealorToAL,
            ToSalesAccount
        }

        public enum RequestStatus
        {
            Accepted,
            Rejected,
            Pending,
            Draft
        }
    }
}
