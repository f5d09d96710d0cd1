/*
 * Defines an expense document header with a list of rows, plus a general response envelope that
 * holds one object, a list object, a status and a message.
 */
using System.Collections.Generic;
using System.Web;

namespace SFAWebService.Model
{
    public class ExpenseHeaderModal
    {
        public string DocNum { get; set; }
        public string DocDate { get; set; }
        public string CardCode { get; set; }
        public string CardName { get; set; }
        public string UserCode { get; set; }
        public string UserName { get; set; }
        public string ApprovalStatus { get; set; }
        public string Location_Log { get; set; }
        public string Location_Lat { get; set; }
        public string GrandTotal { get; set; }
        public string Remarks { get; set; }
        public string DocType { get; set; }
        public string PaymentType { get; set; }
        public string Post { get; set; }
        public string UserType { get; set; }
        public string JsonString { get; set; }

        public string TerritoryCode { get; set; }
        public string TerritoryName { get; set; }
        /// <summary>
        /// This is a public field, not a property. It starts as an empty list, so it is not null
        /// unless something reassigns it.
        /// </summary>
        public List<SaleOrderRowDS> details = new List<SaleOrderRowDS>();
    }

    public class ResponseModel
    {
        /// <summary>
        /// data and listdata are both typed object, so any value fits and readers must cast.
        /// </summary>
        public object data { get; set; }
        public object listdata { get; set; }
        public string status { get; set; }
        public string message { get; set; }
    }
}
