/*
 * Holds one EI visit plan entry: date, reason, contact, institute, crop, product, remarks,
 * creator, coordinates and approval routing. Dates are strings. STATUS and Status are two distinct
 * properties that differ only in case, so setting one leaves the other untouched.
 */
namespace SFAWebService
{
    public class EIVisitPlanModel
    {
        public string DATE { get; set; }
        public string EI { get; set; }
        public string REASON { get; set; }
        public string MOBILE { get; set; }
        public string INSTITUTE { get; set; }
        public string CROP { get; set; }
        public string PRODUCT { get; set; }
        public string SATISFIEDDATE { get; set; }
        public string REMARKS { get; set; }
        public string STATUS { get; set; }
        public string CREATEDBY { get; set; }
        public double LATITUDE { get; set; }
        public double LONGITUDE { get; set; }
        public string Pendingatid { get; set; }
        public string Pendingatname { get; set; }
        public string Status { get; set; }
        public string ANDROIDREF { get; set; }
        public string docNo { get; set; }
    }
}
