/*
 * Defines two expense shapes. TRNSEXPENSESDETAIL combines document-level fields (number, date,
 * user, location, totals, territory) with a list of EXPENSESDETAIL lines. It also holds a second
 * set of line-level values in private fields behind plain get/set properties. EXPENSESDETAIL is
 * the line type: it uses the same line-level names but keeps BILLDATE as a string and the from/to
 * dates as nullable DateTime, and it adds DESCRIPTION, File and FileName. Moving values between
 * the two types' line-level members therefore needs date conversion.
 */
using SFAWebService.ViewModels;
using System;
using System.Collections.Generic;

namespace SFAWebService.Model
{
    /// <summary>
    /// Header dates, totals and coordinates are strings, so no format or numeric range is checked.
    /// GrandTotal is not computed from any line amount here.
    /// </summary>
    public class TRNSEXPENSESDETAIL
    {
        public string DocNum { get; set; }
        public string DocDate { get; set; }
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
        public string DESCRIPTION { get; set; }
        /// <summary>
        /// It has no initialiser, so it is null until a list is assigned, and callers must check
        /// before iterating.
        /// </summary>
        public List<EXPENSESDETAIL> ExpensesDetails { get; set; }






        /// <summary>
        /// Backing fields for the line-level properties below. Each accessor only reads or writes
        /// its field with no check, so the class enforces no rule between these values.
        /// </summary>
        private int id;
        private int lineno;
        private int fkid;
        /// <summary>
        /// DateTime is a value type, so an unset bill date reads as DateTime.MinValue rather than
        /// null.
        /// </summary>
        private DateTime billdate;
        private string type;
        /// <summary>
        /// Each decimal amount field defaults to zero when not set.
        /// </summary>
        private decimal amount;
        private string billref;
        private string vehicletype;
        private string vehicleno;
        private string self_dependent;
        private DateTime fromdate;
        private DateTime todate;
        private string image;
        private string fetype;
        private string mobileno;
        private string accountcode;
        private string accountname;
        private string meterreading;
        private int invoiceno;
        private int cartonqty;
        private string cardcode;
        private string cardname;
        private decimal freightamount;
        private string transportername;
        private decimal excessusuage;
        private string commentsfinance;
        private string commentsaudit;
        private string commentshead;
        private decimal amthead;
        private decimal amtaudit;
        private decimal amtfinance;
        private decimal finalamount;
        private string finalremarks;
        private string imagebytes;
        private string ext;
        private string noliters;


        /// <summary>
        /// ID, LINENO and FKID are ints that default to zero. Nothing here links FKID to any header
        /// value.
        /// </summary>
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

        public int LINENO
        {
            get
            {
                return lineno;
            }

            set
            {
                lineno = value;
            }
        }

        public int FKID
        {
            get
            {
                return fkid;
            }

            set
            {
                fkid = value;
            }
        }

        /// <summary>
        /// This is a DateTime, while EXPENSESDETAIL.BILLDATE is a string, so copying between them
        /// needs parsing or formatting.
        /// </summary>
        public DateTime BILLDATE
        {
            get
            {
                return billdate;
            }

            set
            {
                billdate = value;
            }
        }

        public string TYPE
        {
            get
            {
                return type;
            }

            set
            {
                type = value;
            }
        }

        public decimal AMOUNT
        {
            get
            {
                return amount;
            }

            set
            {
                amount = value;
            }
        }

        public string BILLREF
        {
            get
            {
                return billref;
            }

            set
            {
                billref = value;
            }
        }

        public string VEHICLETYPE
        {
            get
            {
                return vehicletype;
            }

            set
            {
                vehicletype = value;
            }
        }

        public string VEHICLENO
        {
            get
            {
                return vehicleno;
            }

            set
            {
                vehicleno = value;
            }
        }

        public string SELF_DEPENDENT
        {
            get
            {
                return self_dependent;
            }

            set
            {
                self_dependent = value;
            }
        }

        /// <summary>
        /// FROMDATE and TODATE cannot be null here, whereas EXPENSESDETAIL uses DateTime?, so a
        /// null date there has no direct equivalent in this type. No check makes TODATE later than
        /// FROMDATE.
        /// </summary>
        public DateTime FROMDATE
        {
            get
            {
                return fromdate;
            }

            set
            {
                fromdate = value;
            }
        }

        public DateTime TODATE
        {
            get
            {
                return todate;
            }

            set
            {
                todate = value;
            }
        }

        /// <summary>
        /// IMAGE and IMAGEBYTES are separate strings, and nothing in this type fills one from the
        /// other.
        /// </summary>
        public string IMAGE
        {
            get
            {
                return image;
            }

            set
            {
                image = value;
            }
        }

        public string FETYPE
        {
            get
            {
                return fetype;
            }

            set
            {
                fetype = value;
            }
        }

        public string MOBILENO
        {
            get
            {
                return mobileno;
            }

            set
            {
                mobileno = value;
            }
        }

        public string ACCOUNTCODE
        {
            get
            {
                return accountcode;
            }

            set
            {
                accountcode = value;
            }
        }

        public string ACCOUNTNAME
        {
            get
            {
                return accountname;
            }

            set
            {
                accountname = value;
            }
        }

        /// <summary>
        /// The meter reading is kept as text, so no numeric check applies.
        /// </summary>
        public string METERREADING
        {
            get
            {
                return meterreading;
            }

            set
            {
                meterreading = value;
            }
        }

        /// <summary>
        /// Invoice number and carton quantity are ints that default to zero, so a zero cannot be
        /// told apart from a value that was never set.
        /// </summary>
        public int INVOICENO
        {
            get
            {
                return invoiceno;
            }

            set
            {
                invoiceno = value;
            }
        }

        public int CARTONQTY
        {
            get
            {
                return cartonqty;
            }

            set
            {
                cartonqty = value;
            }
        }

        public string CARDCODE
        {
            get
            {
                return cardcode;
            }

            set
            {
                cardcode = value;
            }
        }

        public string CARDNAME
        {
            get
            {
                return cardname;
            }

            set
            {
                cardname = value;
            }
        }

        /// <summary>
        /// Freight and excess usage are plain decimals with no sign or range check.
        /// </summary>
        public decimal FREIGHTAMOUNT
        {
            get
            {
                return freightamount;
            }

            set
            {
                freightamount = value;
            }
        }

        public string TRANSPORTERNAME
        {
            get
            {
                return transportername;
            }

            set
            {
                transportername = value;
            }
        }

        public decimal EXCESSUSUAGE
        {
            get
            {
                return excessusuage;
            }

            set
            {
                excessusuage = value;
            }
        }

        public string COMMENTSFINANCE
        {
            get
            {
                return commentsfinance;
            }

            set
            {
                commentsfinance = value;
            }
        }

        public string COMMENTSAUDIT
        {
            get
            {
                return commentsaudit;
            }

            set
            {
                commentsaudit = value;
            }
        }

        public string COMMENTSHEAD
        {
            get
            {
                return commentshead;
            }

            set
            {
                commentshead = value;
            }
        }

        /// <summary>
        /// AMTHEAD, AMTAUDIT, AMTFINANCE and FINALAMOUNT are stored independently. Nothing here
        /// derives FINALAMOUNT from the others or from AMOUNT.
        /// </summary>
        public decimal AMTHEAD
        {
            get
            {
                return amthead;
            }

            set
            {
                amthead = value;
            }
        }

        public decimal AMTAUDIT
        {
            get
            {
                return amtaudit;
            }

            set
            {
                amtaudit = value;
            }
        }

        public decimal AMTFINANCE
        {
            get
            {
                return amtfinance;
            }

            set
            {
                amtfinance = value;
            }
        }

        public decimal FINALAMOUNT
        {
            get
            {
                return finalamount;
            }

            set
            {
                finalamount = value;
            }
        }

        public string FINALREMARKS
        {
            get
            {
                return finalremarks;
            }

            set
            {
                finalremarks = value;
            }
        }

        public string IMAGEBYTES
        {
            get
            {
                return imagebytes;
            }

            set
            {
                imagebytes = value;
            }
        }

        /// <summary>
        /// EXT is stored as given and is not derived from IMAGEBYTES here.
        /// </summary>
        public string EXT
        {
            get
            {
                return ext;
            }

            set
            {
                ext = value;
            }
        }

        /// <summary>
        /// NOLITERS is held as text, not as a number, so no numeric check applies.
        /// </summary>
        public string NOLITERS
        {
            get
            {
                return noliters;
            }

            set
            {
                noliters = value;
            }
        }
    }

    /// <summary>
    /// Line type held in ExpensesDetails. Every member is an auto-property with no logic.
    /// </summary>
    public class EXPENSESDETAIL
    {
        public int ID { get; set; }
        public int LINENO { get; set; }
        public int FKID { get; set; }
        /// <summary>
        /// BILLDATE is kept as text, so no date format is enforced.
        /// </summary>
        public string BILLDATE { get; set; }
        public string TYPE { get; set; }
        public string DESCRIPTION { get; set; }
        public decimal AMOUNT { get; set; }
        public string BILLREF { get; set; }
        public string VEHICLETYPE { get; set; }
        public string VEHICLENO { get; set; }
        public string SELF_DEPENDENT { get; set; }
        /// <summary>
        /// Nullable, so a missing date stays null instead of reading as DateTime.MinValue.
        /// </summary>
        public DateTime? FROMDATE { get; set; }
        public DateTime? TODATE { get; set; }
        public string IMAGE { get; set; }
        /// <summary>
        /// File and FileName exist only on this line type, not among TRNSEXPENSESDETAIL's
        /// line-level members.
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
        public decimal AMTHEAD { get; set; }
        public decimal AMTAUDIT { get; set; }
        public decimal AMTFINANCE { get; set; }
        /// <summary>
        /// FINALAMOUNT, like the other amounts, is not computed here.
        /// </summary>
        public decimal FINALAMOUNT { get; set; }
        public string FINALREMARKS { get; set; }
        /// <summary>
        /// IMAGEBYTES and EXT are independent strings, and nothing here checks that EXT matches the
        /// content.
        /// </summary>
        public string IMAGEBYTES { get; set; }
        public string EXT { get; set; }
        public string NOLITERS { get; set; }

    }
}
