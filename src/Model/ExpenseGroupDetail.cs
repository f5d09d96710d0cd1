/*
 * Carries four strings named for an expense's category, group subtype, type and details.
 */
using SFAWebService.ViewModels;
using System.Web;

namespace SFAWebService.Model
{
    public class ExpenseGroupDetail
    {
        public string ExpenseCategories { get; set; }
        public string ExpenseGroupSubTypes { get; set; }
        public string ExpenseTypes { get; set; }
        public string ExpenseDetails { get; set; }
    }
}
