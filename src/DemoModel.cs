/*
 * Describes one demo record. It holds a date range as strings, and a crop, product category and
 * product each given by an int id and a name. It also holds a quantity, the creator, a GPS
 * position and approval routing fields. CalmevanAPICalls.Demo forwards demo JSON as raw text
 * without binding it to this type.
 */
namespace SFAWebService
{
    public class DemoModel
    {
        public int Id { get; set; }
        public string ToDate { get; set; }
        public string FromDate { get; set; }
        public string DemoType { get; set; }
        public string DemoCatagory { get; set; }
        public int CropId { get; set; }
        public string CropName { get; set; }
        public int ProductCategoryId { get; set; }
        public string ProductCategoryName { get; set; }
        public int ProductId { get; set; }
        public string ProductName { get; set; }
        public int Quantity { get; set; }
        public string CreatedBy { get; set; }
        public double Latitide { get; set; }
        public double Longitude { get; set; }
        public string DemoRowList { get; set; }
        public string Pendingatid { get; set; }
        public string Pendingatname { get; set; }
        public string Status { get; set; }
        public string ApprovalDocNum { get; set; }
        public string docNo { get; set; }

    }
}
