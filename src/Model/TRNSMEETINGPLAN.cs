/*
 * Defines two meeting-plan shapes. TRNSMEETINGPLAN stores dates and times as strings, coordinates
 * as Double and the creation moment as DateTime, all through plain backing-field properties.
 * WeeklyMeetingModel holds the same kinds of values as auto-properties, adds approval, link and
 * image fields, and can copy itself member by member.
 */
using System;

namespace SFAWebService.Model
{
    public class TRNSMEETINGPLAN
    {
        
        

        private int id;
        /// <summary>
        /// Start and end dates and times are strings, so neither their format nor their order is
        /// checked here.
        /// </summary>
        private string startdate;
        private string enddate;
        private string starttime;
        private string endtime;
        private string agenda;
        private string createdby;
        private Double latitude;
        private Double longitude;
        /// <summary>
        /// DateTime is a value type, so an unset creation date reads as DateTime.MinValue.
        /// </summary>
        private DateTime createdate;

        private string pendingatid;
        private string pendingatname;
        private string status;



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

        public string STARTDATE
        {
            get
            {
                return startdate;
            }

            set
            {
                startdate = value;
            }
        }

        public string ENDDATE
        {
            get
            {
                return enddate;
            }

            set
            {
                enddate = value;
            }
        }

        public string STARTTIME
        {
            get
            {
                return starttime;
            }

            set
            {
                starttime = value;
            }
        }

        public string ENDTIME
        {
            get
            {
                return endtime;
            }

            set
            {
                endtime = value;
            }
        }

        public string AGENDA
        {
            get
            {
                return agenda;
            }

            set
            {
                agenda = value;
            }
        }

        /// <summary>
        /// The property is named CREATEBY while its field is createdby, so code that binds by name
        /// must use CREATEBY.
        /// </summary>
        public string CREATEBY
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

        public Double LATITUDE
        {
            get
            {
                return latitude;
            }

            set
            {
                latitude = value;
            }
        }

        public Double LONGITUDE
        {
            get
            {
                return longitude;
            }

            set
            {
                longitude = value;
            }
        }

        public DateTime CREATEDATE
        {
            get
            {
                return createdate;
            }

            set
            {
                createdate = value;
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

        public string STATUS
        {
            get
            {
                return status;
            }

            set
            {
                status = value;
            }
        }
    }

    public class WeeklyMeetingModel 
    {
       
        public int Id { get; set; }
        public string CreatedBy { get; set; }
        public string StartDate { get; set; }
        public string EndDate { get; set; }
        public string StartTime { get; set; }
        public string EndTime { get; set; }
        public string Agenda { get; set; }
        public string checkRadio { get; set; }
        /// <summary>
        /// The name is spelled Latitide, and code that binds by name must use that spelling.
        /// </summary>
        public double Latitide { get; set; }
        public double Longitude { get; set; }
        public string Pendingatid { get; set; }
        public string Pendingatname { get; set; }
        public string Status { get; set; }
        public string ApprovalDocNum { get; set; }
        public string docNo { get; set; }
        public string agendaurl { get; set; }
        public string MeetingLink { get; set; }
        public string image { get; set; }

        /// <summary>
        /// rowData is a single string, and nothing in this class parses it.
        /// </summary>
        public string rowData { get; set; }
        /// <summary>
        /// MemberwiseClone copies each field. Every member is an int, a double or an immutable
        /// string, so changing a property on the copy never changes the original.
        /// </summary>
        public WeeklyMeetingModel ShallowCopy()
        {
            return (WeeklyMeetingModel)MemberwiseClone();
        }
    }
}
