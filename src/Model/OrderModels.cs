using SFAWebService.Model;
using SFAWebService.ViewModels;

namespace SFAWebService.Model
{
    /// <summary>
    /// One line of a sale order, as the app sends it in the header's details list.
    /// </summary>
    public class SaleOrderRowDS
    {
        public string ItemCode { get; set; }
        public string ItemName { get; set; }
        public decimal Quantity { get; set; }
        public decimal Price { get; set; }
        public decimal LineTotal { get; set; }
    }
}

namespace WinFormWcfAppDemo
{
    /// <summary>
    /// A sale order as the app posts it: the order header with its lines and an optional attachment.
    /// </summary>
    public class SaleOrderModel : ExpenseHeaderModal
    {
        public string Attachment { get; set; }
    }

    /// <summary>
    /// A return order (credit memo) as the app posts it; JsonString keeps the posted text.
    /// </summary>
    public class CreditMemoHeader : ExpenseHeaderModal
    {
    }

    /// <summary>
    /// The expense claim kept as JSON with its approval document.
    /// </summary>
    public class ExpenseJsonStrig : TRNSEXPENSESHEADERVM
    {
    }

    public class ApprovalNameModel
    {
        public string ApprovalID { get; set; }
        public string ApprovalName { get; set; }
    }

    /// <summary>
    /// An approver's decision on one document, as the app sends it back to Post_ApprovalDoc.
    /// </summary>
    public class ApprovalDocModel
    {
        public string FKID { get; set; }
        public string UserCode { get; set; }
        public string DocStatus { get; set; }
        public string Remarks { get; set; }
        public string PaymentMethod { get; set; }
        public string JSONSTRING { get; set; }
    }

    /// <summary>
    /// What every field activity document carries: CreatedBy as "code-sapid".
    /// </summary>
    public class FieldActivityModel
    {
        public string CreatedBy { get; set; }
    }
}
