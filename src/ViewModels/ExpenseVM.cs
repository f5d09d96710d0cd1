/*
 * Defines three expense shapes. ExpenseVMm is a header record with a date, approval flags, three
 * money totals, processing state, branch and unit codes and a month/year split, all through plain
 * backing-field properties. TRNSEXPENSESHEADERVM repeats the header fields of TRNSEXPENSESDETAIL,
 * adds DocStatus, unit, period and mobile reference fields, and holds a list of EXPENSESDETAILVM
 * lines. EXPENSESDETAILVM has the same member names and types as EXPENSESDETAIL, so values copy
 * across one to one.
 */
using System;
using System.Collections.Generic;
using System.Web;


namespace SFAWebService.ViewModels
{
    /// <summary>
    /// Each accessor only stores or returns its field, so no rule between members is enforced here.
    /// </summary>
    public class ExpenseVMm
    {
        private int id;
        /// <summary>
        /// DateTime is a value type, so an unset document date reads as DateTime.MinValue.
        /// </summary>
        private System.DateTime docdate; 
        

        /// <summary>
        /// EMPLOYEEID is an int while PENDINGATID is a string, so comparing the two needs
        /// conversion.
        /// </summary>
        private int employeeid;
        private string employeename;
        private string pendingatid;
        private string pendingatname;

        /// <summary>
        /// The boolean flags default to false, so a new instance reads as not approved, not
        /// rejected and not a draft. Nothing here ties FLGAPPROVED and FLGREJECTED to each other.
        /// </summary>
        private bool flgapproved;
        /// <summary>
        /// EXPENSETOTAL, DEDUCTION and DOCTOTAL are stored separately, and DOCTOTAL is not computed
        /// from the other two here. A caller that wants DOCTOTAL to reflect them must set it
        /// itself.
        /// </summary>
        private decimal expensetotal;
        private decimal deduction;
        private decimal doctotal;
        private bool flgprocessinsap;
        /// <summary>
        /// SAPDOCENTRY is held as text, so no numeric check applies.
        /// </summary>
        private string sapdocentry;
        private string remarks;
        private bool flgrejected;
       
        
        private string createdby;
        private string updatedby;

        /// <summary>
        /// DETAILSJSON is a raw string, and nothing in this class parses or validates it.
        /// </summary>
        private string detailsjson;
        private bool flgreadyforsap;
        private string jvremarks;
        private bool flgdraft;

        private string branchname;
        /// <summary>
        /// BRANCHID is an int and BRANCHNAME a string, and nothing here links them.
        /// </summary>
        private int branchid;

        private string bu;
        private string tu;
        private string au;
        /// <summary>
        /// MONTH and YEAR are text while MONTHINDEX is an int, so the same period is held twice.
        /// Nothing checks that they agree: MONTH may name one month while MONTHINDEX holds the
        /// number of another.
        /// </summary>
        private string month;



        private string year;
        private int monthindex;

        private string expensecategory;

       


        public int ID
        {
            get
            {
                return id;
            }

            set
            {
                id = value;
            }
        }

        public System.DateTime DOCDATE
        {
            get
            {
                return docdate;
            }

            set
            {
                docdate = value;
            }
        }

        public int EMPLOYEEID
        {
            get
            {
                return employeeid;
            }

            set
            {
                employeeid = value;
            }
        }

        public string EMPLOYEENAME
        {
            get
            {
                return employeename;
            }

            set
            {
                employeename = value;
            }
        }

        public string PENDINGATID
        {
            get
            {
                return pendingatid;
            }

            set
            {
                pendingatid = value;
            }
        }

        public string PENDINGATNAME
        {
            get
            {
                return pendingatname;
            }

            set
            {
                pendingatname = value;
            }
        }

        public bool FLGAPPROVED
        {
            get
            {
                return flgapproved;
            }

            set
            {
                flgapproved = value;
            }
        }

        public decimal EXPENSETOTAL
        {
            get
            {
                return expensetotal;
            }

            set
            {
                expensetotal = value;
            }
        }

        public decimal DEDUCTION
        {
            get
            {
                return deduction;
            }

            set
            {
                deduction = value;
            }
        }

        public decimal DOCTOTAL
        {
            get
            {
                return doctotal;
            }

            set
            {
                doctotal = value;
            }
        }

        public bool FLGPROCESSINSAP
        {
            get
            {
                return flgprocessinsap;
            }

            set
            {
                flgprocessinsap = value;
            }
        }

        public string SAPDOCENTRY
        {
            get
            {
                return sapdocentry;
            }

            set
            {
                sapdocentry = value;
            }
        }

        public string REMARKS
        {
            get
            {
                return remarks;
            }

            set
            {
                remarks = value;
            }
        }

        public bool FLGREJECTED
        {
            get
            {
                return flgrejected;
            }

            set
            {
                flgrejected = value;
            }
        }

        public string CREATEDBY
        {
            get
            {
                return createdby;
            }

            set
            {
                createdby = value;
            }
        }

        public string UPDATEDBY
        {
            get
            {
                return updatedby;
            }

            set
            {
                updatedby = value;
            }
        }

        public string DETAILSJSON
        {
            get
            {
                return detailsjson;
            }

            set
            {
                detailsjson = value;
            }
        }

        public bool FLGREADYFORSAP
        {
            get
            {
                return flgreadyforsap;
            }

            set
            {
                flgreadyforsap = value;
            }
        }

        public string JVREMARKS
        {
            get
            {
                return jvremarks;
            }

            set
            {
                jvremarks = value;
            }
        }

        public bool FLGDRAFT
        {
            get
            {
                return flgdraft;
            }

            set
            {
                flgdraft = value;
            }
        }

        public string BRANCHNAME
        {
            get
            {
                return branchname;
            }

            set
            {
                branchname = value;
            }
        }

        public int BRANCHID
        {
            get
            {
                return branchid;
            }

            set
            {
                branchid = value;
            }
        }

        public string BU
        {
            get
            {
                return bu;
            }

            set
            {
                bu = value;
            }
        }

        public string TU
        {
            get
            {
                return tu;
            }

            set
            {
                tu = value;
            }
        }

        public string AU
        {
            get
            {
                return au;
            }

            set
            {
                au = value;
            }
        }

        public string MONTH
        {
            get
            {
                return month;
            }

            set
            {
                month = value;
            }
        }

        public string YEAR
        {
            get
            {
                return year;
            }

            set
            {
                year = value;
            }
        }

        public int MONTHINDEX
        {
            get
            {
                return monthindex;
            }

            set
            {
                monthindex = value;
            }
        }

        public string EXPENSECATEGORY
        {
            get
            {
                return expensecategory;
            }

            set
            {
                expensecategory = value;
            }
        }
    }




    /// <summary>
    /// Header shape for expense documents with a line list. It has every header field of
    /// TRNSEXPENSESDETAIL plus DocStatus, and keeps BU, TU, AU, the period and the mobile reference
    /// in backing fields.
    /// </summary>
    public class TRNSEXPENSESHEADERVM
    {
        public string DocNum { get; set; }
        public string DocDate { get; set; }
        public string DocStatus { get; set; }
        public string UserCode { get; set; }
        public string UserName { get; set; }
        public string ApprovalStatus { get; set; }
        public string Location_Log { get; set; }
        public string Location_Lat { get; set; }
        /// <summary>
        /// GrandTotal is a string, so it is neither computed from nor checked against the line
        /// amounts.
        /// </summary>
        public string GrandTotal { get; set; }
        public string Remarks { get; set; }
        public string DocType { get; set; }
        public string PaymentType { get; set; }
        public string Post { get; set; }
        public string UserType { get; set; }
        public string JsonString { get; set; }

        public string TerritoryCode { get; set; }
        public string TerritoryName { get; set; }
        public string DESCRIPTION { get; set; }
        /// <summary>
        /// It has no initialiser, so it is null until a list is assigned.
        /// </summary>
        public List<EXPENSESDETAILVM> ExpensesDetails { get; set; }



        private string bu;
        private string tu;
        private string au;
        private string month;
        private string year;
        /// <summary>
        /// As in ExpenseVMm, the period is held as Month and Year text plus an int MonthIndex, with
        /// no check that they agree.
        /// </summary>
        private int monthindex;

        private string expensecategory;

        private string mobilerefid;


        public string BU
        {
            get
            {
                return bu;
            }

            set
            {
                bu = value;
            }
        }

        public string TU
        {
            get
            {
                return tu;
            }

            set
            {
                tu = value;
            }
        }

        public string AU
        {
            get
            {
                return au;
            }

            set
            {
                au = value;
            }
        }

        public string Month
        {
            get
            {
                return month;
            }

            set
            {
                month = value;
            }
        }

        public string Year
        {
            get
            {
                return year;
            }

            set
            {
                year = value;
            }
        }

        public int MonthIndex
        {
            get
            {
                return monthindex;
            }

            set
            {
                monthindex = value;
            }
        }

        /// <summary>
        /// MOBILEREFID is stored as given, and nothing here checks it for uniqueness.
        /// </summary>
        public string MOBILEREFID
        {
            get
            {
                return mobilerefid;
            }

            set
            {
                mobilerefid = value;
            }
        }
    }

    /// <summary>
    /// Line type for TRNSEXPENSESHEADERVM. Each member matches EXPENSESDETAIL in name and type, so
    /// copying between the two needs no conversion, unlike copying to TRNSEXPENSESDETAIL with its
    /// DateTime members.
    /// </summary>
    public class EXPENSESDETAILVM
    {
        public int ID { get; set; }
        public int LINENO { get; set; }
        public int FKID { get; set; }
        /// <summary>
        /// BILLDATE is text, while FROMDATE and TODATE are nullable DateTime, so a missing period
        /// stays null.
        /// </summary>
        public string BILLDATE { get; set; }
        public string TYPE { get; set; }
        public string DESCRIPTION { get; set; }
        public decimal AMOUNT { get; set; }
        public string BILLREF { get; set; }
        public string VEHICLETYPE { get; set; }
        public string VEHICLENO { get; set; }
        public string SELF_DEPENDENT { get; set; }
        public DateTime? FROMDATE { get; set; }
        public DateTime? TODATE { get; set; }
        public string IMAGE { get; set; }
        /// <summary>
        /// File and FileName are separate strings, and nothing here derives one from the other or
        /// from IMAGE.
        /// </summary>
        public string File { get; set; }
        public string FileName { get; set; }
        public string FETYPE { get; set; }
        public string MOBILENO { get; set; }
        public string ACCOUNTCODE { get; set; }
        public string ACCOUNTNAME { get; set; }
        public string METERREADING { get; set; }
        public int INVOICENO { get; set; }
        public int CARTONQTY { get; set; }
        public string CARDCODE { get; set; }
        public string CARDNAME { get; set; }
        public decimal FREIGHTAMOUNT { get; set; }
        public string TRANSPORTERNAME { get; set; }
        public decimal EXCESSUSUAGE { get; set; }
        public string COMMENTSFINANCE { get; set; }
        public string COMMENTSAUDIT { get; set; }
        public string COMMENTSHEAD { get; set; }
        /// <summary>
        /// The three review amounts and FINALAMOUNT are stored independently of AMOUNT, and none of
        /// them is computed here.
        /// </summary>
        public decimal AMTHEAD { get; set; }
        public decimal AMTAUDIT { get; set; }
        public decimal AMTFINANCE { get; set; }
        public decimal FINALAMOUNT { get; set; }
        public string FINALREMARKS { get; set; }
        /// <summary>
        /// IMAGEBYTES and EXT are separate strings, with no check that the extension fits the
        /// content.
        /// </summary>
        public string IMAGEBYTES { get; set; }
        public string EXT { get; set; }
        public string NOLITERS { get; set; }

    }
}
