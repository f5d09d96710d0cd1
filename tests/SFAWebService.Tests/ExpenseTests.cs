/*
 * Drives the service's expense-claim posting and approval through the shared "service" test
 * collection, then checks the result in the database, on disk and in the recorded pushes. Each
 * test builds a user chain with User and posts a claim built by Claim through PostDoc. Some tests
 * then record a decision with Decide. Each test reads back the approval steps with Pending and the
 * stored rows with Db. Claim stamps a fresh DocNum on every call, so tests that share the database
 * do not collide.
 */
using Newtonsoft.Json;
using System;
using System.Data;
using System.IO;
using System.Linq;
using Xunit;
using static SFAWebService.Tests.Service;

namespace SFAWebService.Tests
{
    [Collection("service")]
    public class ExpenseTests
    {
        /// <summary>
        /// Builds a two-line claim totalling 300. The first line has the given type, amount 100, a
        /// bill date and the Png image as Base64. The second line is always Food for 200. The date
        /// is formatted yyyy-MM-dd; the refusal test passes a date one month back to trigger the
        /// month check.
        /// </summary>
        private static string Claim(string user, string type, DateTime date)
        {
            return JsonConvert.SerializeObject(new
            {
                DocNum = "EX-" + NewCode(), DocDate = date.ToString("yyyy-MM-dd"), UserCode = user, UserName = "Name " + user, GrandTotal = "300",
                ExpensesDetails = new object[] { new { TYPE = type, AMOUNT = 100, BILLDATE = "2026-12-01", IMAGE = Png }, new { TYPE = "Food", AMOUNT = 200 } }
            });
        }

        /// <summary>Add_Next_Expense_approval unescapes its input once, so the app escapes it once more.</summary>
        private static string Escaped(string input) => input.Replace("\\", "\\\\");

        /// <summary>
        /// Expects exactly one expense header pending at the given approver. Single throws on none
        /// or several, so each test must use a freshly created approver.
        /// </summary>
        private static DataRow Header(string pendingAt) =>
            Db("SELECT * FROM \"TRNSEXPENSESHEADER\" WHERE \"PENDINGATID\" = ?", pendingAt).Rows.Cast<DataRow>().Single();

        [Fact]
        public void A_claim_goes_to_the_next_manager_with_its_lines_and_image_and_a_push()
        {
            var manager = User("AL");
            var user = User("TSO", manager);

            Assert.Equal("MNRPOSTED", PostDoc("Expense", user, Claim(user, "Fuel", DateTime.Today)));

            // The single pending step's FKID must equal the header's MOBILEREFID; that is the link
            // between the approval step and the stored claim.
            var fkid = (string)Pending(manager).Single()["FKID"];
            var header = Header(manager);
            Assert.Equal(fkid, header["MOBILEREFID"]);
            var lines = Db("SELECT \"TYPE\", \"IMAGE\" FROM \"TRNSEXPENSESDETAIL\" WHERE \"FKID\" = ? ORDER BY \"LINENO\"", header["ID"]).Rows.Cast<DataRow>().ToList();
            Assert.Equal(new object[] { "Fuel", "Food" }, lines.Select(l => l[0]));
            var image = (string)lines[0][1];
            // The image is kept as a relative backslash path under Media\ExpenseDetail. It is
            // turned into forward slashes and resolved under Root/src, so the saved bytes can be
            // compared with the Base64 that was sent.
            Assert.Matches(@"^Media\\ExpenseDetail\\.+\.png$", image);
            Assert.Equal(Png, Convert.ToBase64String(File.ReadAllBytes(Path.Combine(Root, "src", image.Replace('\\', '/')))));
            Assert.Equal("Expense Alert", (string)Assert.Single(Pushes(manager))["title"]);
        }

        [Fact]
        public void A_claim_of_another_month_is_refused()
        {
            var user = User("TSO", User("AL"));

            // The exact error text, spelling included, is expected. No approval hierarchy row may
            // be created for the user.
            Assert.Equal("MNRERROR  Expense dates missmatch, please contact system administrator.", PostDoc("Expense", user, Claim(user, "Fuel", DateTime.Today.AddMonths(-1))));
            Assert.Equal("0", DbValue("SELECT COUNT(*) FROM \"TRANSDOCAPPROVALHIERARCHY\" WHERE \"CREATEDBY\" = ?", user));
        }

        [Fact]
        public void A_business_leaders_claim_goes_to_the_supervisor_for_its_type_with_an_approval_log()
        {
            var department = NewDepartment();
            var supervisor = User("SA");
            Supervisor("Fuel", department, supervisor);
            // A user of type "bl" in a department with a Fuel supervisor skips the manager passed
            // to User. The claim lands with that supervisor, who is also logged in LGAPPROVALS
            // under the line's type.
            var user = User("bl", User("AL"), department: department);

            PostDoc("Expense", user, Claim(user, "Fuel", DateTime.Today));

            Assert.Single(Pending(supervisor));
            Assert.Equal(supervisor, DbValue("SELECT \"APPROVERID\" FROM \"LGAPPROVALS\" WHERE \"DOCID\" = ? AND \"DOCTYPE\" = 'Fuel'", Header(supervisor)["ID"].ToString()));
        }

        [Fact]
        public void An_accepted_mobile_claim_is_written_again_for_the_supervisor()
        {
            var department = NewDepartment();
            var manager = User("AL", department: department);
            var supervisor = User("SA");
            Supervisor("Mobile", department, supervisor);
            var user = User("TSO", manager);
            PostDoc("Expense", user, Claim(user, "Mobile", DateTime.Today));
            var fkid = (string)Pending(manager).Single()["FKID"];

            // Escaped doubles the backslashes in the decision payload before it is sent. After
            // acceptance, the same FKID is pending at the Mobile supervisor, a new header points
            // to it, and the poster gets one push.
            Assert.Equal("POSTED", Decide(manager, "Expense", "Accepted", Escaped));

            Assert.Equal(fkid, (string)Pending(supervisor).Single()["FKID"]);
            Assert.Equal(fkid, Header(supervisor)["MOBILEREFID"]);
            Assert.Single(Pushes(user));
        }

        [Fact]
        public void An_accepted_claim_of_another_type_passes_to_the_approvers_next_manager()
        {
            var regional = User("RM");
            var manager = User("AL", regional);
            var user = User("TSO", manager);
            PostDoc("Expense", user, Claim(user, "Fuel", DateTime.Today));

            Assert.Equal("POSTED", Decide(manager, "Expense", "Accepted", Escaped));

            // Fuel has no supervisor set here, so acceptance moves the claim up to the approver's
            // own manager.
            Assert.Single(Pending(regional));
        }

        [Fact]
        public void A_rejected_claim_is_complete_and_rejected()
        {
            var manager = User("AL");
            var user = User("TSO", manager);
            PostDoc("Expense", user, Claim(user, "Fuel", DateTime.Today));

            Assert.Equal("POSTED", Decide(manager, "Expense", "Rejected", Escaped));

            // Rejection closes the hierarchy row as "Complete Rejected" and leaves nothing pending
            // at the manager.
            Assert.Equal("Complete Rejected", DbValue("SELECT \"DOCUMENTSTATE\" || ' ' || \"DOCUMENTSTATUS\" FROM \"TRANSDOCAPPROVALHIERARCHY\" WHERE \"CREATEDBY\" = ?", user));
            Assert.Empty(Pending(manager));
        }
    }
}
