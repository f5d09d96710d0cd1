/*
 * Registers device push tokens and sends single push notifications to the configured Firebase
 * endpoint. AddFireBaseToken and UpdateFireBaseToken fill a NOTIFICATIONSTORE and save it.
 * SendPushNotificationSingle looks up the user's token and records the message through
 * AddNotificationLog. It then posts the message with the table's highest log ID attached. All
 * methods share one static SqlController, and failures end as false returns, error-log rows or
 * lines in error.txt rather than exceptions.
 */
using System;
using System.IO;
using System.Net;
using System.Web.Configuration;
using System.Web.Script.Serialization;
using System.Data;

namespace SFAWebService
{
    public static class NotificationsHelper
    {

        static string conSAP = WebConfigurationManager.ConnectionStrings["con"].ToString();

        private static string applicationID = "YOUR_FCM_SERVER_KEY";
        /// <summary>
        /// Created once, when the class is first used, and shared by every call.
        /// </summary>
        static SqlController obj = new SqlController();

        public static bool AddFireBaseToken(string fbtoken, string usercode, string deviceID, string androidversion)
        {
            try
            {

                var nt = new NOTIFICATIONSTORE();
                nt.TOKEN = fbtoken;
                nt.USERCODE = usercode;
                nt.DEVICEID = deviceID;
                nt.ANDROIDVERSION = androidversion;
                nt.CREATEDDATE = DateTime.Now;
                nt.UPDATEDDATE = DateTime.Now;
                // NOTIFICATIONSTORE.AddData catches its own exceptions and reports them as false.
                // The catch below therefore only sees failures raised while building the object.
                if (!nt.AddData())
                    return false;


                return true;
            }
            catch (Exception ex)
            {
                BusinessLogic.addtoErrorLog(0, ex.Message, "AddFireBaseToken", "Add Notification Token", "Could not process data", usercode, "");
                return false;
            }
        }
        public static bool UpdateFireBaseToken(string fbtoken, string usercode, string deviceID,string androidversion)
        {
            try
            {

                var nt = new NOTIFICATIONSTORE();
                nt.TOKEN = fbtoken;
                nt.USERCODE = usercode;
                nt.DEVICEID = deviceID;
                nt.ANDROIDVERSION = androidversion;
                // CREATEDDATE is left unset because UpdateData does not write it.
                nt.UPDATEDDATE = DateTime.Now;
                if (!nt.UpdateData())
                    return false;
                

                return true;
            }
            catch (Exception ex)
            {
                BusinessLogic.addtoErrorLog(0, ex.Message, "UpdateFireBaseToken", "Add Notification Token", "Could not process data", usercode, "");
                return false;
            }
        }
        public static bool AddNotificationLog( string ASMID, string Msg,string Header,string deviceId)
        {
            try
            {


                var nt = new NOTIFICATIONLOG();
                nt.USERCODE = ASMID;
                nt.MESSAGE = Msg;
                nt.TITLE = Header;
                nt.ISCLICKED = false;
                nt.CREATEDDATE = DateTime.Now;
                nt.DEVICEID = deviceId;

                if (!nt.AddData())
                    return false;

                return true;
            }
            catch (Exception ex)
            {
                BusinessLogic.addtoErrorLog(0, ex.Message, "AddNotificationLog", "Add Notification Log", "Could not process data", ASMID, "");
                return false;
            }
        }
        public static void SendPushNotificationSingle(string CompanyName, string DbEngine, string Header, string Msg,string ASMID)
        {
            try
            {
                // Only the company names "E" and "EG" send anything, and any other value returns
                // silently. A null CompanyName throws and lands in the catch.
                if (CompanyName.Equals("E")||CompanyName.Equals("EG"))
                {
                    string DeviceToken = obj.GetFirebaseToken(ASMID);
                    // The message is logged before the token is checked. A user with an empty
                    // token still gets a log row with an empty DEVICEID but no push. If the log
                    // write fails, the send stops.
                    if (!AddNotificationLog(ASMID, Msg, Header, DeviceToken))
                        return;

                    if (DeviceToken == "")
                        return;

                    // This is read after the insert above, and the highest ID travels in the
                    // payload as notification.id.
                    string NotificationLogID = obj.GetMaxIDFromExternalHANATable("NOTIFICATIONLOG");


                    WebRequest tRequest = WebRequest.Create(WebConfigurationManager.AppSettings["FirebaseURL"]);
                    tRequest.Method = "post";
                    tRequest.ContentType = "application/json";
                    // Serializes as
                    // {"to":token,"notification":{"body":Msg,"title":Header,"id":NotificationLogID}}.
                    var data = new
                    {
                        to = DeviceToken,
                        notification = new
                        {
                            body = Msg,
                            title = Header,
                            id = NotificationLogID
                        }
                    };
                    var serializer = new JavaScriptSerializer();
                    var json = serializer.Serialize(data);
                    Byte[] byteArray = System.Text.Encoding.UTF8.GetBytes(json);
                    // The server key is sent in an Authorization header of the form
                    // key=applicationID.
                    tRequest.Headers.Add(string.Format("Authorization: key={0}", applicationID));

                    // ContentLength must be set before GetRequestStream opens the body. It counts
                    // UTF-8 bytes, not characters, so "é" adds 2.
                    tRequest.ContentLength = byteArray.Length;
                    using (Stream dataStream = tRequest.GetRequestStream())
                    {
                        dataStream.Write(byteArray, 0, byteArray.Length);
                        using (WebResponse tResponse = tRequest.GetResponse())
                        {
                            using (Stream dataStreamResponse = tResponse.GetResponseStream())
                            {
                                using (StreamReader tReader = new StreamReader(dataStreamResponse))
                                {
                                    // The reply body is read to the end and discarded. GetResponse
                                    // throws on an HTTP error status, and the catch writes that to
                                    // error.txt.
                                    tReader.ReadToEnd();
                                }
                            }
                        }

                    }

                }
            }
            catch (Exception ex)
            {
                global::Helper.ErrorHandler.errorLog(ex, "");
            }

        }


        /// <summary>
        /// Enum values follow declaration order from 0, so DocStatus.Pending and
        /// RequestStatus.Pending are both 2.
        /// </summary>
        public enum DocStages
        {
            DealorToAL,
            ToSalesAccount,
        }
        public enum DocStatus
        {
            Accepted,
            Rejected,
            Pending
        }
        public enum DocState
        {
            Complete,
            InProgress
        }
        public enum RequestStatus
        {
            Accepted,
            Rejected,
            Pending
        }
    }


}
