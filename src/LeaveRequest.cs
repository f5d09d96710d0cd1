/*
 * Holds one leave application. CalmevanAPICalls.Leave parses incoming JSON into a list of these to
 * check its shape before forwarding. empId is an int, so a non-numeric value there fails that
 * parse. All dates remain strings.
 */
namespace SFAWebService
{
    public class LeaveRequest
    {
        public string CreatedBy { get; set; }
        public string createdate { get; set; }
        public int empId { get; set; }
        public string applydate { get; set; }
        public string startdate { get; set; }
        public string enddate { get; set; }
        public string leaveType { get; set; }
        public string leaveStatus { get; set; }
        public string designation { get; set; }
        public string username { get; set; }
        public string Pendingatid { get; set; }
        public string Pendingatname { get; set; }
        public string Status { get; set; }
        public string ApprovalDocNum { get; set; }
        public string docNo { get; set; }
        public string remarks { get; set; }
    }
}
