/*
 * Turns a posted expense claim into a TRNSEXPENSESHEADER row and its TRNSEXPENSESDETAIL lines. The
 * constructors copy the claim's header fields and its pending approver, and keep the claim's line
 * list. AddExpenseHeader then stores line images as files, inserts the header through
 * SqlController.Insert, and inserts each line under the header's new ID. The second constructor
 * ties the row to the approval document being decided.
 */
using Newtonsoft.Json;
using SFAWebService.Helper;
using SFAWebService.ViewModels;
using System;
using System.Collections.Generic;
using System.Globalization;
using WinFormWcfAppDemo;

namespace SFAWebService
{
    /// <summary>
    /// An expense claim pending at an approver (TRNSEXPENSESHEADER) with its lines (TRNSEXPENSESDETAIL).
    /// MOBILEREFID is the ID of its approval document.
    /// </summary>
    public class TRNSEXPENSESHEADER : ExpenseVMm
    {
        public string MOBILEREFID;
        /// <summary>
        /// The claim's own list, assigned by reference, so the image paths written in
        /// AddExpenseHeader also change the claim's lines.
        /// </summary>
        private readonly List<EXPENSESDETAILVM> lines;

        public TRNSEXPENSESHEADER(TRNSEXPENSESHEADERVM claim, ApprovalNameModel approver)
        {
            // Dates and totals are parsed with the invariant culture, so the app must send a value
            // like "12.50", not "12,50".
            DOCDATE = Convert.ToDateTime(claim.DocDate, CultureInfo.InvariantCulture);
            // A non-numeric user code gives employee 0, while CREATEDBY keeps the code as sent.
            EMPLOYEEID = int.TryParse(claim.UserCode, out int employee) ? employee : 0;
            EMPLOYEENAME = claim.UserName;
            CREATEDBY = claim.UserCode;
            PENDINGATID = approver.ApprovalID;
            PENDINGATNAME = approver.ApprovalName;
            DOCTOTAL = Convert.ToDecimal(claim.GrandTotal, CultureInfo.InvariantCulture);
            REMARKS = claim.Remarks;
            MONTH = claim.Month;
            YEAR = claim.Year;
            // The category is the first line's TYPE, so a claim with no lines throws here.
            EXPENSECATEGORY = claim.ExpensesDetails[0].TYPE;
            MOBILEREFID = claim.MOBILEREFID;
            lines = claim.ExpensesDetails;
        }

        public TRNSEXPENSESHEADER(ApprovalDocModel doc, ExpenseJsonStrig claim, ApprovalNameModel approver) : this(claim, approver)
        {
            // Replaces the claim's MOBILEREFID with the approval document's ID.
            MOBILEREFID = doc.FKID;
        }

        /// <summary>
        /// Saves each line's image (encoded in IMAGE) under Media\ExpenseDetail, keeping its path, then inserts the header and its lines.
        /// </summary>
        public bool AddExpenseHeader()
        {
            foreach (var line in lines)
            {
                // Only values longer than 500 characters are treated as encoded images; shorter
                // ones are kept as they are.
                if (!string.IsNullOrEmpty(line.IMAGE) && line.IMAGE.Length > 500)
                    line.IMAGE = SaveMedia.Base64ToUrl(line.IMAGE);
            }
            // Serialized after the image step, so the JSON holds the saved paths instead of image
            // data.
            DETAILSJSON = JsonConvert.SerializeObject(lines);
            var sql = new SqlController();
            // int.Parse throws if Insert returns "" or non-numeric text, before any line is
            // written.
            ID = int.Parse(sql.Insert("TRNSEXPENSESHEADER", new Dictionary<string, object>
            {
                { "DOCDATE", DOCDATE }, { "EMPLOYEEID", EMPLOYEEID }, { "EMPLOYEENAME", EMPLOYEENAME }, { "PENDINGATID", PENDINGATID },
                { "PENDINGATNAME", PENDINGATNAME }, { "DOCTOTAL", DOCTOTAL }, { "REMARKS", REMARKS }, { "CREATEDBY", CREATEDBY },
                { "DETAILSJSON", DETAILSJSON }, { "MONTH", MONTH }, { "YEAR", YEAR }, { "EXPENSECATEGORY", EXPENSECATEGORY }, { "MOBILEREFID", MOBILEREFID }
            }));
            var lineNo = 0;
            foreach (var line in lines)
            {
                // Lines are numbered from 1 in list order.
                sql.Insert("TRNSEXPENSESDETAIL", new Dictionary<string, object>
                {
                    { "FKID", ID }, { "LINENO", ++lineNo }, { "BILLDATE", line.BILLDATE }, { "TYPE", line.TYPE },
                    { "DESCRIPTION", line.DESCRIPTION }, { "AMOUNT", line.AMOUNT }, { "IMAGE", line.IMAGE }
                });
            }
            return true;
        }
    }
}
