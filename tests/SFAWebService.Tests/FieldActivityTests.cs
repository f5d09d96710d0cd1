/*
 * Covers field documents from posting through a manager's decision: weekly meetings, route plans,
 * visits, demos, attendance and leave. Each post through PostDoc creates a step pending at the
 * poster's manager. Activity types are also mirrored into a portal table keyed by APPROVALDOCNUM,
 * which Portal reads back as "approver status" strings. State joins DOCUMENTSTATE and
 * DOCUMENTSTATUS of the hierarchy row whose ID is the step's FKID. The leave tests seed
 * LEAVEALLOWANCE and TRANSLEAVE directly to drive the allowance checks.
 */
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using System.Linq;
using Xunit;
using static SFAWebService.Tests.Service;

namespace SFAWebService.Tests
{
    [Collection("service")]
    public class FieldActivityTests
    {
        /// <summary>
        /// With upperCase, the keys are CREATEDBY and DATE; otherwise they are CreatedBy and
        /// StartDate. CreatedBy is the user code joined to itself by a hyphen, so user "u" gives
        /// "u-u".
        /// </summary>
        private static string Activity(string user, bool upperCase = false)
        {
            return upperCase ? JsonConvert.SerializeObject(new { CREATEDBY = user + "-" + user, DATE = "2026/12/20", docNo = "FA-" + NewCode() })
                             : JsonConvert.SerializeObject(new { CreatedBy = user + "-" + user, StartDate = "2026/12/20", docNo = "FA-" + NewCode() });
        }

        /// <summary>
        /// Attendance and Leave are sent as JSON arrays of one object, while Activity sends a bare
        /// object.
        /// </summary>
        private static string Attendance(string user) => JsonConvert.SerializeObject(new[] { new { CREATEDBY = user, USERID = user, STARTDATE = "2026/12/14", docNo = "AT-" + NewCode() } });

        /// <summary>
        /// int.Parse makes empId require a numeric user code. The apply date and start date are the
        /// same day.
        /// </summary>
        private static string Leave(string user, string date = "2026/12/21") =>
            JsonConvert.SerializeObject(new[] { new { CreatedBy = user, empId = int.Parse(user), applydate = date, startdate = date, docNo = "LV-" + NewCode() } });

        /// <summary>
        /// Returns one "PENDINGATID STATUS" string per portal row with the given APPROVALDOCNUM. A
        /// null approver prints as empty, which gives strings such as " Approved".
        /// </summary>
        private static string[] Portal(string table, string docNum) =>
            Db("SELECT \"PENDINGATID\", \"STATUS\" FROM \"" + table + "\" WHERE \"APPROVALDOCNUM\" = ?", docNum).Rows.Cast<System.Data.DataRow>()
                .Select(r => r[0] + " " + r[1]).ToArray();

        private static string State(string fkid) =>
            DbValue("SELECT \"DOCUMENTSTATE\" || ' ' || \"DOCUMENTSTATUS\" FROM \"TRANSDOCAPPROVALHIERARCHY\" WHERE \"ID\" = ?", int.Parse(fkid));

        /// <summary>
        /// Each row pairs a document type with the portal table it is mirrored into and the key
        /// casing Activity must use.
        /// </summary>
        [Theory]
        [InlineData("WeeklyMeeting", "TRNSMEETINGPLAN", false)]
        [InlineData("RoutePlan", "TRNSROUTEPLANWEEKLY", false)]
        [InlineData("EIVisit", "TRNSEIVISITPLAN", true)]
        [InlineData("Demo", "TRNSDEMO", false)]
        public void A_field_activity_is_sent_to_the_portal_pending_at_the_next_manager(string doctype, string table, bool upperCase)
        {
            var manager = User("AL");
            var user = User("TSO", manager);

            Assert.Equal("MNRPOSTED", PostDoc(doctype, user, Activity(user, upperCase)));

            var fkid = (string)Pending(manager).Single()["FKID"];
            // The step's FKID doubles as the portal row's APPROVALDOCNUM. Exactly one portal row
            // is expected, pending at the manager.
            Assert.Equal(new[] { manager + " Pending" }, Portal(table, fkid));
            Assert.Single(Pushes(manager));
        }

        [Fact]
        public void Attendance_is_kept_pending_at_the_next_manager()
        {
            var manager = User("AL");
            var user = User("TSO", manager);

            Assert.Equal("MNRPOSTED", PostDoc("Attendance", user, Attendance(user)));

            Assert.Equal("Attendance", (string)Pending(manager).Single()["DocType"]);
            Assert.Single(Pushes(manager));
        }

        [Fact]
        public void A_leave_within_the_allowance_is_kept_pending_and_each_refusal_comes_back_with_its_message()
        {
            var designation = "D" + NewCode();
            // The fresh designation is allowed 3 days in December. busy already holds two December
            // days, the 3rd and the 4th.
            Db("INSERT INTO \"LEAVEALLOWANCE\" VALUES (?, 'December', 3)", designation);
            var manager = User("AL");
            var user = User(designation, manager);
            var busy = User(designation, manager);
            const string taken = "INSERT INTO \"TRANSLEAVE\" (\"EMPID\", \"APPLYDATE\", \"STARTDATE\") VALUES (?, ?, ?)";
            Db(taken, int.Parse(busy), "2026/12/03", "2026/12/03");
            Db(taken, int.Parse(busy), "2026/12/04", "2026/12/04");

            // user has taken nothing yet, so one day on the 21st fits within the 3 and is posted.
            Assert.Equal("MNRPOSTED", PostDoc("Leave", user, Leave(user)));
            Assert.Equal("Leave", (string)Pending(manager).Single()["DocType"]);

            // November has no allowance row for the designation, so the refusal names both the
            // month and the designation.
            Assert.Equal("MNRERROR Leaves of Month November is not allocated to " + designation, PostDoc("Leave", user, Leave(user, "2026/11/21")));
            var twoDays = JArray.Parse(Leave(busy, "2026/12/10"));
            // Merging two one-element arrays gives a two-day request. The 4 December entry clashes
            // with a stored day, and the error names that date.
            twoDays.Merge(JArray.Parse(Leave(busy, "2026/12/04")));
            Assert.Equal("MNRERROR Leave in the selected date is already posted. Date: 2026/12/04", PostDoc("Leave", busy, twoDays.ToString()));
            // A third stored day brings busy to 3 of 3 allowed, so a single further day is
            // refused.
            Db(taken, int.Parse(busy), "2026/12/05", "2026/12/05");
            Assert.Equal("MNRERROR Cannot apply more than allowed leaves", PostDoc("Leave", busy, Leave(busy, "2026/12/10")));
        }

        [Fact]
        public void At_first_level_an_accepted_activity_is_complete_and_approved_at_the_portal()
        {
            var manager = User("AL");
            var user = User("TSO", manager);
            PostDoc("WeeklyMeeting", user, Activity(user));
            var fkid = (string)Pending(manager).Single()["FKID"];

            // Under the default first-level setting, acceptance closes the document. The hierarchy
            // reads Complete Accepted, the portal row is Approved with no approver, and the
            // poster's push names the type, the FKID and the manager.
            Assert.Equal("POSTED", Decide(manager, "WeeklyMeeting", "Accepted"));

            Assert.Equal("Complete Accepted", State(fkid));
            Assert.Equal(new[] { " Approved" }, Portal("TRNSMEETINGPLAN", fkid));
            Assert.Contains(Pushes(user), p => (string)p["body"] == "WeeklyMeeting " + fkid + " has been approved by your manager " + manager);
        }

        [Fact]
        public void At_first_level_accepted_attendance_and_leave_reach_the_portal()
        {
            var designation = "D" + NewCode();
            Db("INSERT INTO \"LEAVEALLOWANCE\" VALUES (?, 'December', 5)", designation);
            var manager = User("AL");
            var user = User(designation, manager);
            // Attendance is accepted before the leave is posted, so only the leave step is pending
            // when Pending(manager).Single() runs.
            PostDoc("Attendance", user, Attendance(user));
            Assert.Equal("POSTED", Decide(manager, "Attendance", "Accepted"));
            PostDoc("Leave", user, Leave(user));
            var fkid = (string)Pending(manager).Single()["FKID"];

            Assert.Equal("POSTED", Decide(manager, "Leave", "Accepted"));

            Assert.Equal("Complete Accepted", State(fkid));
            // Acceptance writes the attendance into ATTANDENCE and the leave into TRANSLEAVE with
            // the date that was sent.
            Assert.Equal("1", DbValue("SELECT COUNT(*) FROM \"ATTANDENCE\" WHERE \"CREATEDBY\" = ?", user));
            Assert.Equal("2026/12/21", DbValue("SELECT \"APPLYDATE\" FROM \"TRANSLEAVE\" WHERE \"EMPID\" = ?", int.Parse(user)));
        }

        [Fact]
        public void When_the_portal_cannot_read_the_attendance_the_step_is_pending_again()
        {
            var manager = User("AL");
            var user = User("TSO", manager);
            PostDoc("Attendance", user, Attendance(user));
            var step = (JObject)Pending(manager).Single();
            step["DocStatus"] = "Accepted";
            // The resent step carries a JSONSTRING with only CREATEDBY, which the portal write
            // cannot use. The step goes back to Pending and the hierarchy stays InProgress
            // Pending.
            step["JSONSTRING"] = "[{'CREATEDBY': '" + user + "'}]";

            // Post_ApprovalDoc is called directly instead of through Decide, so the edited step is
            // sent exactly as built.
            Assert.Equal("ERROR", Call("Post_ApprovalDoc", new { input = step.ToString(), CompanyName = "E", SapUserID = manager, Token, AndroidVersion = "1", DocType = "Attendance" }));

            Assert.Equal("Pending", (string)Pending(manager).Single()["DocStatus"]);
            Assert.Equal("InProgress Pending", State((string)step["FKID"]));
        }

        [Fact]
        public void At_multi_level_an_accepted_activity_passes_to_the_next_manager_at_the_portal()
        {
            var regional = User("RM");
            var manager = User("AL", regional);
            var user = User("TSO", manager);
            PostDoc("WeeklyMeeting", user, Activity(user));
            var fkid = (string)Pending(manager).Single()["FKID"];
            try
            {
                // ApprovalLevel is a service-wide setting. The finally block restores First, so
                // later tests in the shared collection see the default even if the decision
                // throws.
                AppSetting("ApprovalLevel", "Multi");
                Assert.Equal("POSTED", Decide(manager, "WeeklyMeeting", "Accepted"));
            }
            finally
            {
                AppSetting("ApprovalLevel", "First");
            }

            // Under Multi, acceptance keeps the document in progress and moves both the portal row
            // and the pending step to the manager's manager.
            Assert.Equal("InProgress Pending", State(fkid));
            Assert.Equal(new[] { regional + " Pending" }, Portal("TRNSMEETINGPLAN", fkid));
            Assert.Equal(fkid, (string)Pending(regional).Single()["FKID"]);
        }

        [Fact]
        public void A_rejected_activity_is_complete_and_rejected_at_the_portal_also_by_a_manager_without_a_manager()
        {
            // manager is created with no manager of his own, yet rejection still completes the
            // document.
            var manager = User("AL");
            var user = User("TSO", manager);
            PostDoc("RoutePlan", user, Activity(user));
            var fkid = (string)Pending(manager).Single()["FKID"];

            Assert.Equal("POSTED", Decide(manager, "RoutePlan", "Rejected"));

            Assert.Equal("Complete Rejected", State(fkid));
            // Only the status part of the portal string is checked.
            Assert.Equal("Rejected", Portal("TRNSROUTEPLANWEEKLY", fkid).Single().Split(' ')[1]);
        }
    }
}
