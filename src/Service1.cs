/*
 * Exposes ASMX web methods that write their replies straight to the HTTP response instead of
 * returning values. Every web method first compares the caller's Token with ServerToken, a Base64
 * form of the server's current local date, or with the DebugToken app setting. A mismatch gets the
 * JSON string "ERROR: Invalid Token". Most methods then accept only certain company names and, for
 * reads, the HANA engine. A read creates a SqlController and writes its string result unchanged.
 * The posting methods hand the input to BusinessLogic, NotificationsHelper or NOTIFICATIONLOG and
 * reply with short status text, or with nothing.
 */
using SFAWebService;
using System;
using System.Data;
using System.Data.SqlClient;
using System.Web;
using System.Web.Script.Serialization;
using System.Web.UI;

namespace SFAWebService
{
    [System.Web.Services.WebService(Namespace = "tempuri")]
    [System.Web.Services.WebServiceBinding(ConformsTo = System.Web.Services.WsiProfiles.BasicProfile1_1)]
    [System.ComponentModel.ToolboxItem(false)]
    public class Service1 : System.Web.Services.WebService
    {
        /// <summary>
        /// Each method that uses this field first assigns a new SqlController to it, so no
        /// SqlController instance is reused from one web method call to the next.
        /// </summary>
        private SqlController obj;

        /// <summary>
        /// Read from the connection string named "con" in the web configuration when the instance
        /// is created.
        /// </summary>
        private string ConnectionStringSQl = System.Web.Configuration.WebConfigurationManager.ConnectionStrings["con"].ToString();

        /// <summary>
        /// Computed once, from the server's local date, when the instance is created. A client that
        /// builds its token from a different calendar day, such as one in another time zone just
        /// after midnight, fails the check.
        /// </summary>
        private string ServerToken = getBase64();
        /// <summary>
        /// This is the second accepted token. If the app setting is absent, the value is null,
        /// Token.Equals(null) is false, and only ServerToken can match.
        /// </summary>
        private string Debug = System.Web.Configuration.WebConfigurationManager.AppSettings["DebugToken"];
        public Service1()
        {
        }
        /// <summary>
        /// Replies with a JSON string and opens no database connection itself. The text depends
        /// only on DbEngine and CompanyName: a listed HANA company gets a message naming it, any
        /// other HANA company gets a generic server message, and any non-HANA engine gets the SQL
        /// Server message.
        /// </summary>
        [System.Web.Services.WebMethod()]
        [System.Web.Script.Services.ScriptMethod(ResponseFormat = System.Web.Script.Services.ResponseFormat.Json)]
        public void CheckConnection(string name, string DbEngine, string Token, string CompanyName = "")
        {
            // Token is checked against today's ServerToken first and then against the debug token.
            // Both comparisons are ordinal and case-sensitive.
            if (this.ServerToken.Equals(Token) || Token.Equals(Debug))
            {
                // DbEngine is upper-cased before the comparison, so "hana" and "Hana" both select
                // this branch.
                if (DbEngine.ToUpper().Equals("HANA"))
                {
                    if (CompanyName.ToUpper().Equals("ZENDERIO") || CompanyName.ToUpper().Equals("NORTHWIND TRADERS") || CompanyName.ToUpper().Equals("Calmevan".ToUpper()) || CompanyName.ToUpper().Equals("E"))
                    {
                        // The company name is echoed as the caller sent it, not in upper case.
                        string message = "YES Connected with " + CompanyName;
                        HttpContext.Current.Response.Write(Newtonsoft.Json.JsonConvert.SerializeObject(message));
                    }
                    else
                    {
                        string message = "YES Server Connected";
                        HttpContext.Current.Response.Write(Newtonsoft.Json.JsonConvert.SerializeObject(message));
                    }
                }
                else
                {
                    string message = "YES SQL Server Connected";
                    HttpContext.Current.Response.Write(Newtonsoft.Json.JsonConvert.SerializeObject(message));
                }
            }
            else
            {
                // The invalid-token reply is JSON-encoded and leaves the response content type
                // unchanged.
                HttpContext.Current.Response.Write(Newtonsoft.Json.JsonConvert.SerializeObject("ERROR: Invalid Token"));
            }
        }

        /// <summary>
        /// Saves a document sent by the client. After the token and company checks, it confirms
        /// that the SAP user is active for UserType and then passes the raw input to
        /// BusinessLogic.AddDataToMiddleDB. The reply is plain text with content type text/html:
        /// "MNRPOSTED" on success, "MNRERROR " followed by the returned text on failure, or
        /// "unauthorized" for an inactive user.
        /// </summary>
        [System.Web.Services.WebMethod()]
        [System.Web.Script.Services.ScriptMethod(ResponseFormat = System.Web.Script.Services.ResponseFormat.Json)]
        public void Post_Doc(string input, string CompanyName, string SapUserID, string Doctype, string DocNum, string Token, string UserType, string AndroidVersion = "")
        {
            if (this.ServerToken.Equals(Token) || Token.Equals(Debug))
            {
                // Companies outside this list of four get an empty response with no error text.
                if (CompanyName.ToUpper().Equals("NORTHWIND TRADERS".ToUpper()) || CompanyName.ToUpper().Equals("ZENDERIO") || CompanyName.ToUpper().Equals("E") || CompanyName.ToUpper().Equals("CALMEVAN"))
                {
                    obj = new SqlController();
                    // Both the success and the error replies start with this marker. For example,
                    // a result of "0" produces "MNRERROR 0".
                    string str = "MNR";
                    // An inactive user stops here, before anything is saved.
                    bool status = obj.CheckUserActive(SapUserID, UserType);
                    if (status)
                    {
                        // DocNum is passed by reference so the call may change it, but the changed
                        // value is not sent back to the caller. Only the exact string "1" counts
                        // as success.
                        string result = BusinessLogic.AddDataToMiddleDB(input, SapUserID, ref DocNum, Doctype, "", AndroidVersion, "");
                        if (result.Equals("1"))
                        {
                            str += "POSTED";
                        }
                        else
                        {
                            str = str + "ERROR " + result;
                        }
                    }
                    else
                    {
                        // This replaces the marker entirely, so the unauthorized reply carries no
                        // prefix.
                        str = "unauthorized";
                    }
                    HttpContext.Current.Response.ContentType = "text/html";
                    HttpContext.Current.Response.Write(str);
                }
            }
            else
            {
                HttpContext.Current.Response.Write(Newtonsoft.Json.JsonConvert.SerializeObject("ERROR: Invalid Token"));
            }
        }

        /// <summary>
        /// Records an approval action sent by the client. DocType routes the input to one of three
        /// BusinessLogic methods: the expense path, the field-activity path, or the general path
        /// for anything else, including an omitted DocType. Only the companies E and CALMEVAN are
        /// accepted, and no DbEngine check is made. The reply is the plain text "POSTED" or "ERROR"
        /// with no further detail.
        /// </summary>
        [System.Web.Services.WebMethod()]
        [System.Web.Script.Services.ScriptMethod(ResponseFormat = System.Web.Script.Services.ResponseFormat.Json)]
        public void Post_ApprovalDoc(string input, string CompanyName, string SapUserID, string Token, string AndroidVersion = "", string DocType = "")
        {
            if (this.ServerToken.Equals(Token) || Token.Equals(Debug))
            {
                // This accepts fewer companies than Post_Doc. Other names get an empty response.
                if (CompanyName.ToUpper().Equals("E") || CompanyName.ToUpper().Equals("CALMEVAN"))
                {
                    string str = "";
                    // DocType comparisons are exact and case-sensitive, so "expense" goes to the
                    // general path.
                    if (DocType == "Expense")
                    {
                        var status = BusinessLogic.Add_Next_Expense_approval(input, SapUserID, AndroidVersion);
                        if (status)
                        {
                            str += "POSTED";
                        }
                        else
                        {
                            str += "ERROR";
                        }
                    }
                    else if (DocType == "WeeklyMeeting" | DocType == "RoutePlan" | DocType == "EIVisit" | DocType == "Demo" | DocType == "Attendance" | DocType == "Leave")
                    {
                        // This path also receives DocType, so one method serves all six listed
                        // types. The | operators in the condition evaluate every comparison but
                        // give the same result as ||.
                        var status = BusinessLogic.Add_Next_approval_FieldActivity(DocType, input, SapUserID, AndroidVersion);
                        if (status)
                        {
                            str += "POSTED";
                        }
                        else
                        {
                            str += "ERROR";
                        }
                    }
                    else
                    {
                        // This path is taken for every DocType not named above.
                        var status = BusinessLogic.Add_Next_approval(input, SapUserID, AndroidVersion);
                        if (status)
                        {
                            str += "POSTED";
                        }
                        else
                        {
                            str += "ERROR";
                        }
                    }
                    HttpContext.Current.Response.ContentType = "text/html";
                    HttpContext.Current.Response.Write(str);

                }
            }
            else
            {
                HttpContext.Current.Response.Write(Newtonsoft.Json.JsonConvert.SerializeObject("ERROR: Invalid Token"));
            }

        }

        /// <summary>
        /// Returns business partners for the user. top, where, UserType, UserID and dbv are passed
        /// unchanged to GetHANABusinessPartner. A non-HANA engine or an unlisted company gives an
        /// empty response, and this applies to each read method below that has the same nested
        /// checks.
        /// </summary>
        [System.Web.Services.WebMethod()]
        [System.Web.Script.Services.ScriptMethod(ResponseFormat = System.Web.Script.Services.ResponseFormat.Json)]
        public void GetCustomer(string top, string where, string DbEngine, string UserID, string CompanyName, string Token, int dbv, string UserType = "")
        {
            if (this.ServerToken.Equals(Token) || Token.Equals(Debug))
            {
                if (DbEngine.ToUpper().Equals("HANA"))
                {
                    if (CompanyName.ToUpper().Equals("Calmevan".ToUpper()) || CompanyName.ToUpper().Equals("E"))
                    {
                        obj = new SqlController();
                        string result = obj.GetHANABusinessPartner(top, where, UserType, UserID, dbv);
                        // The SqlController result is written as raw text with content type
                        // text/html, even though the method is marked for JSON. Clients parse
                        // whatever format that result uses.
                        HttpContext.Current.Response.ContentType = "text/html";
                        HttpContext.Current.Response.Write(result);
                    }
                }
            }
            else
            {
                HttpContext.Current.Response.Write(Newtonsoft.Json.JsonConvert.SerializeObject("ERROR: Invalid Token"));
            }
        }

        /// <summary>
        /// Writes the document status list for UserID. When the client omits them, top defaults to
        /// "220000" and where to "0". Both are passed as strings to GetAllDocStatus, which gives
        /// them their meaning.
        /// </summary>
        [System.Web.Services.WebMethod()]
        [System.Web.Script.Services.ScriptMethod(ResponseFormat = System.Web.Script.Services.ResponseFormat.Json)]
        public void GetAllDocumentStatus(string DbEngine, string UserID, string CompanyName, string Token, string top = "220000", string where = "0")
        {
            if (this.ServerToken.Equals(Token) || Token.Equals(Debug))
            {
                if (DbEngine.ToUpper().Equals("HANA"))
                {
                    if (CompanyName.ToUpper().Equals("Calmevan".ToUpper()) || CompanyName.ToUpper().Equals("E"))
                    {
                        obj = new SqlController();
                        string result = obj.GetAllDocStatus(UserID, top, where);
                        HttpContext.Current.Response.ContentType = "text/html";
                        HttpContext.Current.Response.Write(result);
                    }
                }
            }
            else
            {
                HttpContext.Current.Response.Write(Newtonsoft.Json.JsonConvert.SerializeObject("ERROR: Invalid Token"));
            }
        }

        /// <summary>
        /// Passes top, where, dbv and BranchName to GetHANAPolicy. UserID is accepted but not
        /// passed on, so the result here does not vary by user.
        /// </summary>
        [System.Web.Services.WebMethod()]
        [System.Web.Script.Services.ScriptMethod(ResponseFormat = System.Web.Script.Services.ResponseFormat.Json)]
        public void GetPolicy(string top, string where, string DbEngine, string UserID, string CompanyName, int dbv, string Token, string BranchName)
        {
            if (this.ServerToken.Equals(Token) || Token.Equals(Debug))
            {
                if (DbEngine.ToUpper().Equals("HANA"))
                {
                    if (CompanyName.ToUpper().Equals("Calmevan".ToUpper()) || CompanyName.ToUpper().Equals("E"))
                    {
                        obj = new SqlController();
                        string result = obj.GetHANAPolicy(top, where, dbv, BranchName);
                        HttpContext.Current.Response.ContentType = "text/html";
                        HttpContext.Current.Response.Write(result);
                    }
                }
            }
            else
            {
                HttpContext.Current.Response.Write(Newtonsoft.Json.JsonConvert.SerializeObject("ERROR: Invalid Token"));
            }
        }
        /// <summary>
        /// Item data comes from GetItemMasterFromSalesBlanket for the given branch. CompanyName
        /// defaults to empty, so a caller that omits it fails the company check and gets an empty
        /// response.
        /// </summary>
        [System.Web.Services.WebMethod()]
        [System.Web.Script.Services.ScriptMethod(ResponseFormat = System.Web.Script.Services.ResponseFormat.Json)]
        public void GetItemMaster(string top, string where, string DbEngine, int dbv, string Token, string branchname, string CompanyName = "")
        {
            if (this.ServerToken.Equals(Token) || Token.Equals(Debug))
            {
                if (DbEngine.ToUpper().Equals("HANA"))
                {
                    if (CompanyName.ToUpper().Equals("Calmevan".ToUpper()) || CompanyName.ToUpper().Equals("E"))
                    {
                        obj = new SqlController();
                        string result = obj.GetItemMasterFromSalesBlanket(top, where, dbv, branchname);
                        HttpContext.Current.Response.ContentType = "text/html";
                        HttpContext.Current.Response.Write(result);
                    }
                }
            }
            else
            {
                HttpContext.Current.Response.Write(Newtonsoft.Json.JsonConvert.SerializeObject("ERROR: Invalid Token"));
            }
        }

        /// <summary>
        /// Writes the documents waiting for approval by UserCode, in whatever form
        /// GetPendingApproval returns.
        /// </summary>
        [System.Web.Services.WebMethod()]
        [System.Web.Script.Services.ScriptMethod(ResponseFormat = System.Web.Script.Services.ResponseFormat.Json)]
        public void GetApprovalPendingDocument(string UserCode, string DbEngine, string Token, string CompanyName = "")
        {
            if (this.ServerToken.Equals(Token) || Token.Equals(Debug))
            {
                if (DbEngine.ToUpper().Equals("HANA"))
                {
                    if (CompanyName.ToUpper().Equals("Calmevan".ToUpper()) || CompanyName.ToUpper().Equals("E"))
                    {
                        obj = new SqlController();
                        string result = obj.GetPendingApproval(UserCode);
                        HttpContext.Current.Response.ContentType = "text/html";
                        HttpContext.Current.Response.Write(result);
                    }
                }
            }
            else
            {
                HttpContext.Current.Response.Write(Newtonsoft.Json.JsonConvert.SerializeObject("ERROR: Invalid Token"));
            }
        }

        /// <summary>
        /// Only top and where are forwarded, so the slabs are not narrowed by user or branch here.
        /// </summary>
        [System.Web.Services.WebMethod()]
        [System.Web.Script.Services.ScriptMethod(ResponseFormat = System.Web.Script.Services.ResponseFormat.Json)]
        public void GetDiscountSlabs(string top, string where, string DbEngine, string Token, string CompanyName = "")
        {
            if (this.ServerToken.Equals(Token) || Token.Equals(Debug))
            {
                if (DbEngine.ToUpper().Equals("HANA"))
                {
                    if (CompanyName.ToUpper().Equals("Calmevan".ToUpper()) || CompanyName.ToUpper().Equals("E"))
                    {
                        obj = new SqlController();
                        string result = obj.GetDiscountSlabs(top, where);
                        HttpContext.Current.Response.ContentType = "text/html";
                        HttpContext.Current.Response.Write(result);
                    }
                }
            }
            else
            {
                HttpContext.Current.Response.Write(Newtonsoft.Json.JsonConvert.SerializeObject("ERROR: Invalid Token"));
            }
        }






        #region CROP

        /// <summary>
        /// Crop master data filtered by the top, where and dbv values, all passed through
        /// unchanged.
        /// </summary>
        [System.Web.Services.WebMethod()]
        [System.Web.Script.Services.ScriptMethod(ResponseFormat = System.Web.Script.Services.ResponseFormat.Json)]
        public void GetCropMaster(string top, string where, string DbEngine, int dbv, string Token, string CompanyName = "")
        {
            if (this.ServerToken.Equals(Token) || Token.Equals(Debug))
            {
                if (DbEngine.ToUpper().Equals("HANA"))
                {
                    if (CompanyName.ToUpper().Equals("Calmevan".ToUpper()) || CompanyName.ToUpper().Equals("E"))
                    {
                        obj = new SqlController();
                        string result = obj.GetCropMaster(top, where, dbv);
                        HttpContext.Current.Response.ContentType = "text/html";
                        HttpContext.Current.Response.Write(result);
                    }
                }
            }
            else
            {
                HttpContext.Current.Response.Write(Newtonsoft.Json.JsonConvert.SerializeObject("ERROR: Invalid Token"));
            }
        }




        #endregion

        /// <summary>
        /// Like GetDiscountSlabs, only top and where reach GetExtraDiscount.
        /// </summary>
        [System.Web.Services.WebMethod()]
        [System.Web.Script.Services.ScriptMethod(ResponseFormat = System.Web.Script.Services.ResponseFormat.Json)]
        public void GetExtraDiscount(string top, string where, string DbEngine, string Token, string CompanyName = "")
        {
            if (this.ServerToken.Equals(Token) || Token.Equals(Debug))
            {
                if (DbEngine.ToUpper().Equals("HANA"))
                {
                    if (CompanyName.ToUpper().Equals("Calmevan".ToUpper()) || CompanyName.ToUpper().Equals("E"))
                    {
                        obj = new SqlController();
                        string result = obj.GetExtraDiscount(top, where);
                        HttpContext.Current.Response.ContentType = "text/html";
                        HttpContext.Current.Response.Write(result);
                    }
                }
            }
            else
            {
                HttpContext.Current.Response.Write(Newtonsoft.Json.JsonConvert.SerializeObject("ERROR: Invalid Token"));
            }
        }
        /// <summary>
        /// UserType is passed ahead of UserID in the call to GetPolicyBalance, which is the reverse
        /// of this method's parameter order.
        /// </summary>
        [System.Web.Services.WebMethod()]
        [System.Web.Script.Services.ScriptMethod(ResponseFormat = System.Web.Script.Services.ResponseFormat.Json)]
        public void GetPolicybalance(string top, string where, string DbEngine, string UserID, string Token, string CompanyName = "", string UserType = "")
        {
            if (this.ServerToken.Equals(Token) || Token.Equals(Debug))
            {
                if (DbEngine.ToUpper().Equals("HANA"))
                {
                    if (CompanyName.ToUpper().Equals("Calmevan".ToUpper()) || CompanyName.ToUpper().Equals("E"))
                    {
                        obj = new SqlController();
                        string result = obj.GetPolicyBalance(top, where, UserType, UserID);
                        HttpContext.Current.Response.ContentType = "text/html";
                        HttpContext.Current.Response.Write(result);
                    }
                }
            }
            else
            {
                HttpContext.Current.Response.Write(Newtonsoft.Json.JsonConvert.SerializeObject("ERROR: Invalid Token"));
            }
        }
        /// <summary>
        /// Checks a user's login through GetLoginInfoFromSAP and writes its reply. Unlike the read
        /// methods, a non-HANA engine gets the JSON message "DbEngine is not supported.", while an
        /// unlisted HANA company still gets an empty response.
        /// </summary>
        [System.Web.Services.WebMethod()]
        [System.Web.Script.Services.ScriptMethod(ResponseFormat = System.Web.Script.Services.ResponseFormat.Json)]
        public void GetLoginInformation(string UserName, string Password, string DbEngine, string Token, string CompanyName = "", string UserType = "")
        {
            if (this.ServerToken.Equals(Token) || Token.Equals(Debug))
            {
                string SapPassword = "";
                if (DbEngine.ToUpper().Equals("HANA"))
                {
                    if (CompanyName.ToUpper().Equals("Calmevan".ToUpper()) || CompanyName.ToUpper().Equals("E"))
                    {
                        obj = new SqlController();
                        string result = obj.GetLoginInfoFromSAP(UserName, Password, UserType, SapPassword, "");
                        HttpContext.Current.Response.ContentType = "text/html";
                        HttpContext.Current.Response.Write(result);
                    }
                }
                else
                {
                    HttpContext.Current.Response.Write(Newtonsoft.Json.JsonConvert.SerializeObject("DbEngine is not supported."));
                }
            }
            else
            {
                HttpContext.Current.Response.Write(Newtonsoft.Json.JsonConvert.SerializeObject("ERROR: Invalid Token"));
            }
        }


        /// <summary>
        /// Chooses between two GetALPocket overloads. A non-empty Top, such as "50", selects the
        /// form that takes Top, Where and UserCode. The default empty Top calls the form that takes
        /// only UserCode, so Where is then ignored.
        /// </summary>
        [System.Web.Services.WebMethod()]
        [System.Web.Script.Services.ScriptMethod(ResponseFormat = System.Web.Script.Services.ResponseFormat.Json)]
        public void GetUserPocket(string UserCode, string DbEngine, string Token, string CompanyName = "", string Top = "", string Where = "")
        {
            if (this.ServerToken.Equals(Token) || Token.Equals(Debug))
            {
                string SapPassword = "";
                if (DbEngine.ToUpper().Equals("HANA"))
                {
                    if (CompanyName.ToUpper().Equals("Calmevan".ToUpper()) || CompanyName.ToUpper().Equals("E"))
                    {
                        obj = new SqlController();
                        string result;
                        if (Top.Length > 0)
                        {
                            result = obj.GetALPocket(Top, Where, UserCode, SapPassword);
                        }
                        else
                        {
                            result = obj.GetALPocket(UserCode, SapPassword);
                        }


                        HttpContext.Current.Response.ContentType = "text/html";
                        HttpContext.Current.Response.Write(result);
                    }
                }
            }
            else
            {
                HttpContext.Current.Response.Write(Newtonsoft.Json.JsonConvert.SerializeObject("ERROR: Invalid Token"));
            }
        }

        /// <summary>
        /// Passes the query text Q straight to GetResult and writes its result. There is no company
        /// or engine check. Any exception is caught and its message is written as a JSON string, so
        /// the caller sees the error text instead of a fault response.
        /// </summary>
        [System.Web.Services.WebMethod()]
        [System.Web.Script.Services.ScriptMethod(ResponseFormat = System.Web.Script.Services.ResponseFormat.Json)]
        public void GetResultSAP(string Q, string Token)
        {
            if (this.ServerToken.Equals(Token) || Token.Equals(Debug))
            {
                try
                {
                    obj = new SqlController();
                    string result = obj.GetResult(Q);
                    HttpContext.Current.Response.ContentType = "text/html";
                    HttpContext.Current.Response.Write(result);
                }
                catch (Exception ex)
                {
                    HttpContext.Current.Response.ContentType = "text/html";
                    HttpContext.Current.Response.Write(Newtonsoft.Json.JsonConvert.SerializeObject(ex.Message));
                }
            }
            else
            {
                HttpContext.Current.Response.Write(Newtonsoft.Json.JsonConvert.SerializeObject("ERROR: Invalid Token"));
            }
        }
        /// <summary>
        /// Stores the notification token fbtoken for SapUserID on deviceID. AlreadyExist, called on
        /// the user and device pair, decides whether NotificationsHelper updates an existing entry
        /// or adds a new one. Nothing is written to the response on success, and DbEngine is not
        /// used.
        /// </summary>
        [System.Web.Services.WebMethod()]
        [System.Web.Script.Services.ScriptMethod(ResponseFormat = System.Web.Script.Services.ResponseFormat.Json)]
        public void SaveNotificationToken(string fbtoken, string CompanyName, string SapUserID, string deviceID, string Token, string AndroidVersion = "", string DbEngine = "")
        {
            if (this.ServerToken.Equals(Token) || Token.Equals(Debug))
            {
                // The same four companies as Post_Doc are accepted. Any other name gets an empty
                // response.
                if (CompanyName.ToUpper().Equals("NORTHWIND TRADERS".ToUpper()) || CompanyName.ToUpper().Equals("ZENDERIO") || CompanyName.ToUpper().Equals("E") || CompanyName.ToUpper().Equals("CALMEVAN"))
                {
                    obj = new SqlController();
                    if (obj.AlreadyExist(SapUserID, deviceID))
                    {
                        NotificationsHelper.UpdateFireBaseToken(fbtoken, SapUserID, deviceID, AndroidVersion);
                    }
                    else
                    {
                        NotificationsHelper.AddFireBaseToken(fbtoken, SapUserID, deviceID, AndroidVersion);
                    }
                }
            }
            else
            {
                HttpContext.Current.Response.Write(Newtonsoft.Json.JsonConvert.SerializeObject("ERROR: Invalid Token"));
            }

        }

        /// <summary>
        /// Writes notifications for UserID from GetNotifications, filtered by top and where.
        /// </summary>
        [System.Web.Services.WebMethod()]
        [System.Web.Script.Services.ScriptMethod(ResponseFormat = System.Web.Script.Services.ResponseFormat.Json)]
        public void GetNotifications(string top, string where, string DbEngine, string UserID, string Token, string CompanyName = "")
        {
            if (this.ServerToken.Equals(Token) || Token.Equals(Debug))
            {
                if (DbEngine.ToUpper().Equals("HANA"))
                {
                    if (CompanyName.ToUpper().Equals("Calmevan".ToUpper()) || CompanyName.ToUpper().Equals("E"))
                    {
                        obj = new SqlController();
                        string result = obj.GetNotifications(top, where, UserID);
                        HttpContext.Current.Response.ContentType = "text/html";
                        HttpContext.Current.Response.Write(result);
                    }
                }
            }
            else
            {
                HttpContext.Current.Response.Write(Newtonsoft.Json.JsonConvert.SerializeObject("ERROR: Invalid Token"));
            }
        }

        /// <summary>
        /// Sends one push message to ASMID through NotificationsHelper after the token check alone.
        /// CompanyName and DbEngine are passed along without being checked here, and nothing is
        /// written to the response on success.
        /// </summary>
        [System.Web.Services.WebMethod()]
        [System.Web.Script.Services.ScriptMethod(ResponseFormat = System.Web.Script.Services.ResponseFormat.Json)]
        public void PostNotification(string CompanyName, string DbEngine, string Header, string Msg, string ASMID, string Token)
        {
            if (this.ServerToken.Equals(Token) || Token.Equals(Debug))
            {
                NotificationsHelper.SendPushNotificationSingle(CompanyName, DbEngine, Header, Msg, ASMID);
            }
            else
            {
                HttpContext.Current.Response.Write(Newtonsoft.Json.JsonConvert.SerializeObject("ERROR: Invalid Token"));
            }
        }
        /// <summary>
        /// Marks one notification as clicked by saving a NOTIFICATIONLOG that has only ID and
        /// ISCLICKED set. Only E and CALMEVAN are accepted, and nothing is written to the response
        /// after the update.
        /// </summary>
        [System.Web.Services.WebMethod()]
        [System.Web.Script.Services.ScriptMethod(ResponseFormat = System.Web.Script.Services.ResponseFormat.Json)]
        public void UpdateNotificationStatus(string CompanyName, string Token, string notificationid, string AndroidVersion = "", string DbEngine = "")
        {
            if (this.ServerToken.Equals(Token) || Token.Equals(Debug))
            {
                if (CompanyName.ToUpper().Equals("E") || CompanyName.ToUpper().Equals("CALMEVAN"))
                {
                    obj = new SqlController();

                    // Convert.ToInt32 throws on text such as "abc" or on a number above
                    // Int32.MaxValue, and the exception is not caught here. A null notificationid
                    // converts to 0.
                    NOTIFICATIONLOG notification = new NOTIFICATIONLOG
                    {
                        ID = Convert.ToInt32(notificationid),
                        ISCLICKED = true
                    };
                    notification.UpdateData();
                }
            }
            else
            {
                HttpContext.Current.Response.Write(Newtonsoft.Json.JsonConvert.SerializeObject("ERROR: Invalid Token"));
            }

        }



        /// <summary>
        /// Builds the day's token: the local year, month and day joined with slashes, without
        /// leading zeros, then Base64-encoded. For the ninth day of the first month, the text ends
        /// in "/1/9", not "/01/09", so a client must format the date the same way to match.
        /// </summary>
        public static string getBase64()
        {
            string token = "";
            try
            {
                string year = DateTime.Now.Year.ToString();
                string month = DateTime.Now.Month.ToString();
                string day = DateTime.Now.Day.ToString();
                token = Base64(string.Format("{0}/{1}/{2}", year, month, day));
            }
            catch (Exception)
            {
            }
            return token;
        }

        /// <summary>
        /// Standard Base64 of the UTF-8 bytes, with = padding. For example, "ab" gives "YWI=".
        /// </summary>
        public static string Base64(string str)
        {
            return Convert.ToBase64String(System.Text.Encoding.UTF8.GetBytes(str));
        }



        /// <summary>
        /// dbv is passed first to GetCropBrand, ahead of Top, where and branchName, which is a
        /// different order from this method's parameters.
        /// </summary>
        [System.Web.Services.WebMethod()]
        [System.Web.Script.Services.ScriptMethod(ResponseFormat = System.Web.Script.Services.ResponseFormat.Json)]
        public void GetCropBrands(string Top, string where, string DbEngine, int dbv, string Token, string branchName, string CompanyName = "")
        {
            if (this.ServerToken.Equals(Token) || Token.Equals(Debug))
            {
                if (DbEngine.ToUpper().Equals("HANA"))
                {
                    if (CompanyName.ToUpper().Equals("Calmevan".ToUpper()) || CompanyName.ToUpper().Equals("E"))
                    {
                        obj = new SqlController();
                        string result = obj.GetCropBrand(dbv, Top, where, branchName);
                        HttpContext.Current.Response.ContentType = "text/html";
                        HttpContext.Current.Response.Write(result);
                    }
                }
            }
            else
            {
                HttpContext.Current.Response.Write(Newtonsoft.Json.JsonConvert.SerializeObject("ERROR: Invalid Token"));
            }
        }

        /// <summary>
        /// Looks up InvoiceNo through GetInvoiceInfo. dbv is accepted but not forwarded, and an
        /// omitted InvoiceNo is sent unchanged as an empty string.
        /// </summary>
        [System.Web.Services.WebMethod()]
        [System.Web.Script.Services.ScriptMethod(ResponseFormat = System.Web.Script.Services.ResponseFormat.Json)]
        public void GetInvoiceInfo(string DbEngine, int dbv, string Token, string CompanyName = "", string UserType = "", string InvoiceNo = "")
        {
            if (this.ServerToken.Equals(Token) || Token.Equals(Debug))
            {
                string SapPassword = "";
                if (DbEngine.ToUpper().Equals("HANA"))
                {
                    if (CompanyName.ToUpper().Equals("Calmevan".ToUpper()) || CompanyName.ToUpper().Equals("E"))
                    {
                        obj = new SqlController();
                        string result = obj.GetInvoiceInfo( InvoiceNo,UserType,SapPassword);
                        HttpContext.Current.Response.ContentType = "text/html";
                        HttpContext.Current.Response.Write(result);
                    }
                }
            }
            else
            {
                HttpContext.Current.Response.Write(Newtonsoft.Json.JsonConvert.SerializeObject("ERROR: Invalid Token"));
            }
        }

        /// <summary>
        /// EmployeeID defaults to 0 when omitted, and that 0 reaches GetEmployeeVehicle unchanged.
        /// dbv is accepted but not forwarded.
        /// </summary>
        [System.Web.Services.WebMethod()]
        [System.Web.Script.Services.ScriptMethod(ResponseFormat = System.Web.Script.Services.ResponseFormat.Json)]
        public void GetEmployeeVehicle(string DbEngine, int dbv, string Token, string CompanyName = "", string UserType = "", int EmployeeID = 0)
        {
            if (this.ServerToken.Equals(Token) || Token.Equals(Debug))
            {
                string SapPassword = "";
                if (DbEngine.ToUpper().Equals("HANA"))
                {
                    if (CompanyName.ToUpper().Equals("Calmevan".ToUpper()) || CompanyName.ToUpper().Equals("E"))
                    {
                        obj = new SqlController();
                        string result = obj.GetEmployeeVehicle(EmployeeID, UserType, SapPassword);
                        HttpContext.Current.Response.ContentType = "text/html";
                        HttpContext.Current.Response.Write(result);
                    }
                }
            }
            else
            {
                HttpContext.Current.Response.Write(Newtonsoft.Json.JsonConvert.SerializeObject("ERROR: Invalid Token"));
            }
        }

        /// <summary>
        /// Only dbv reaches getExpenseGroupDetail. The request has no top or where filter.
        /// </summary>
        [System.Web.Services.WebMethod()]
        [System.Web.Script.Services.ScriptMethod(ResponseFormat = System.Web.Script.Services.ResponseFormat.Json)]
        public void GetExpenseMasterData(string DbEngine, int dbv, string Token, string CompanyName = "")
        {
            if (this.ServerToken.Equals(Token) || Token.Equals(Debug))
            {
                if (DbEngine.ToUpper().Equals("HANA"))
                {
                    if (CompanyName.ToUpper().Equals("Calmevan".ToUpper()) || CompanyName.ToUpper().Equals("E"))
                    {
                        obj = new SqlController();
                        string result = obj.getExpenseGroupDetail(dbv);
                        HttpContext.Current.Response.ContentType = "text/html";
                        HttpContext.Current.Response.Write(result);
                    }
                }
            }
            else
            {
                HttpContext.Current.Response.Write(Newtonsoft.Json.JsonConvert.SerializeObject("ERROR: Invalid Token"));
            }
        }


        /// <summary>
        /// Writes GetApprovalCount's text for UserCode. It takes the same inputs as
        /// GetApprovalPendingDocument, so a client can request both the count and the list with one
        /// set of values.
        /// </summary>
        [System.Web.Services.WebMethod()]
        [System.Web.Script.Services.ScriptMethod(ResponseFormat = System.Web.Script.Services.ResponseFormat.Json)]
        public void GetApprovalCount(string UserCode, string DbEngine, string Token, string CompanyName = "")
        {

            if (this.ServerToken.Equals(Token) || Token.Equals(Debug))
            {
                if (DbEngine.ToUpper().Equals("HANA"))
                {
                    if (CompanyName.ToUpper().Equals("Calmevan".ToUpper()) || CompanyName.ToUpper().Equals("E"))
                    {
                        obj = new SqlController();
                        string result = obj.GetApprovalCount(UserCode);
                        HttpContext.Current.Response.ContentType = "text/html";
                        HttpContext.Current.Response.Write(result);
                    }
                }
            }
            else
            {
                HttpContext.Current.Response.Write(Newtonsoft.Json.JsonConvert.SerializeObject("ERROR: Invalid Token"));
            }
        }
    }
}
