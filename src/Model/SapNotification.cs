/*
 * Holds one notification record as public fields. Every string starts empty and DocEntry starts at
 * zero, so none is null unless set.
 */
namespace SFAWebService.Model
{
    public class SapNotification
    {
        public int DocEntry = 0;
        public string U_DocType = "";
        public string Name = "";
        public string U_Date = string.Empty;
        public string U_Time = "";
        public string U_User = "";
        public string U_Sent = "";
        public string U_Msg1 = "";
        public string U_Msg2 = "";
        public string U_Msg3 = "";
        public string U_Msg4 = "";
    }
}
