/*
 * Carries one attendance entry for a user. CalmevanAPICalls.Attendence parses the incoming JSON as
 * a list of these before it forwards the raw text. Every date and time is a plain string, so no
 * format is checked.
 */
namespace SFAWebService
{
    public class ATTENDANCE
    {
        public int Delete { get; set; }

        public string CREATEDBY { get; set; }

        public string CREATEDATE { get; set; }

        public string DESIGNATION { get; set; }

        public string EndDate { get; set; }

        /// <summary>
        /// These three flags are separate properties, and nothing in this class keeps them
        /// exclusive.
        /// </summary>
        public bool ISABSENT { get; set; }

        public bool ISLEAVE { get; set; }

        public bool ISPRESENT { get; set; }

        public string STARTDATE { get; set; }

        public string postbymanager { get; set; }

        public string Status { get; set; }

        public string TIMEIN { get; set; }

        public string USERID { get; set; }

        public string USERNAME { get; set; }
        public string Pendingatid { get; set; }
        public string Pendingatname { get; set; }
        public string ApprovalDocNum { get; set; }
        public string docNo { get; set; }

    }
}
