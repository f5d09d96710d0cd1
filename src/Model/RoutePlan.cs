/*
 * Describes a route plan: a header with creator, location and approval fields, plus a list of
 * dated rows. Each row repeats the pending-at, status and document number fields.
 */
using System.Collections.Generic;

namespace SFAWebService.Model
{
    public class RoutePlanModelVM
    {
       
        public string CreatedBy { get; set; }
        public double Latitide { get; set; }
        public double Longitude { get; set; }
        public string Pendingatid { get; set; }
        public string Pendingatname { get; set; }
        public string Status { get; set; }
        public string ApprovalDocNum { get; set; }
        public string docNo { get; set; }
        /// <summary>
        /// It has no initialiser, so it is null until assigned.
        /// </summary>
        public List<RoutePlanDetailModel> rowList { get; set; }
    }
    public class RoutePlanDetailModel
    {
        public string RouteDate { get; set; }
        public string ActivityType { get; set; }
        public int RouterId { get; set; }
        public string RouterName { get; set; }
        public string RouterRole { get; set; }
        public string Remarks { get; set; }
        public double Latitude { get; set; }
        public double Longitude { get; set; }
        /// <summary>
        /// These are per-row copies of the header's approval fields, and nothing here keeps them in
        /// step with the header.
        /// </summary>
        public string Pendingatid { get; set; }
        public string Pendingatname { get; set; }
        public string Status { get; set; }
        public string docNo { get; set; }

    }
}
