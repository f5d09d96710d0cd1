/*
 * Writes the ERP copy of a sale order. The constructor takes the hierarchy document ID, the posted
 * order, its branch and its default warehouse. AddObj then inserts the TRNSSALEORDER row and one
 * TRNSSALEORDERDETAIL row per order line under the new ID. DeleteObj removes a copy and its lines
 * by ID, such as the incomplete copy whose ID OrderPostedTRNS returns.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using WinFormWcfAppDemo;

namespace SFAWebService
{
    /// <summary>
    /// The ERP's copy of a sale order (TRNSSALEORDER) with its lines (TRNSSALEORDERDETAIL), tied to its document FKID.
    /// </summary>
    public class TrnsSaleOrder
    {
        public string ID;
        private readonly string fkid;
        private readonly SaleOrderModel order;
        private readonly int branch;
        private readonly string warehouse;

        /// <summary>
        /// Sets only ID, for DeleteObj; AddObj needs the other constructor's fields.
        /// </summary>
        public TrnsSaleOrder(string id)
        {
            ID = id;
        }

        public TrnsSaleOrder(string hierarchyId, SaleOrderModel saleOrder, int branchId, string defaultWarehouse)
        {
            fkid = hierarchyId;
            order = saleOrder;
            branch = branchId;
            warehouse = defaultWarehouse;
        }

        public bool AddObj()
        {
            var sql = new SqlController();
            // The total is parsed with the invariant culture. A non-numeric fkid throws before
            // anything is inserted.
            ID = sql.Insert("TRNSSALEORDER", new Dictionary<string, object>
            {
                { "FKID", int.Parse(fkid) }, { "DOCNUM", order.DocNum }, { "CARDCODE", order.CardCode }, { "CARDNAME", order.CardName },
                { "PAYMENTTYPE", order.PaymentType }, { "DOCTOTAL", Convert.ToDecimal(order.GrandTotal, CultureInfo.InvariantCulture) },
                { "BRANCH", branch }, { "WAREHOUSE", warehouse }, { "USERCODE", order.UserCode }, { "REMARKS", order.Remarks }
            });
            var lineNo = 0;
            // Each line takes the header's warehouse and is numbered from 1. OrderPostedTRNS later
            // compares the count of these rows with the order's detail count.
            foreach (var row in order.details)
            {
                sql.Insert("TRNSSALEORDERDETAIL", new Dictionary<string, object>
                {
                    { "FKID", int.Parse(ID) }, { "LINENO", ++lineNo }, { "ITEMCODE", row.ItemCode }, { "ITEMNAME", row.ItemName },
                    { "QUANTITY", row.Quantity }, { "PRICE", row.Price }, { "LINETOTAL", row.LineTotal }, { "WAREHOUSE", warehouse }
                });
            }
            return true;
        }

        public bool DeleteObj(string id)
        {
            var sql = new SqlController();
            // Lines are deleted first, then the header; the result reports only whether the header
            // row was removed.
            sql.Execute("DELETE FROM \"TRNSSALEORDERDETAIL\" WHERE \"FKID\" = ?", int.Parse(id));
            return sql.Execute("DELETE FROM \"TRNSSALEORDER\" WHERE \"ID\" = ?", int.Parse(id)) > 0;
        }
    }
}
