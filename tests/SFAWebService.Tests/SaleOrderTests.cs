/*
 * Follows sale orders and return orders (Credit Memo) from posting to a decision. Order builds a
 * two-line order totalling 500 with a fresh DocNum. In these tests, the poster's user type and the
 * payment type choose the first approver: a dealer's order goes to its area leader, a credit order
 * to the user's manager, and Cash or Cheque to the supervisor set up for the department. Status
 * lists a user's documents and Count asks for an approver's pending count. One test edits
 * web.config and restores it in finally, because the whole collection shares one running service.
 */
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using System.IO;
using System.Linq;
using Xunit;
using static SFAWebService.Tests.Service;

namespace SFAWebService.Tests
{
    [Collection("service")]
    public class SaleOrderTests
    {
        /// <summary>
        /// GrandTotal 500 matches the two line totals, 300 and 200. Attachment, when given, is the
        /// Base64 of a file.
        /// </summary>
        private static string Order(string user, string userType, string cardCode, string paymentType, string attachment = null)
        {
            return JsonConvert.SerializeObject(new
            {
                UserType = userType, UserCode = user, CardCode = cardCode, CardName = "Card " + cardCode, GrandTotal = "500",
                PaymentType = paymentType, DocNum = "SO-" + NewCode(), Attachment = attachment,
                details = new[] { new { ItemCode = "I1", ItemName = "Seed", Quantity = 2, Price = 150, LineTotal = 300 }, new { ItemCode = "I2", ItemName = "Spray", Quantity = 1, Price = 200, LineTotal = 200 } }
            });
        }

        private static string Count(string approver) => Call("GetApprovalCount", new { UserCode = approver, DbEngine = "HANA", Token, CompanyName = "E" });

        private static JArray Status(string user) => List("GetAllDocumentStatus", new { DbEngine = "HANA", UserID = user, CompanyName = "E", Token, top = "100", where = "0" });

        [Fact]
        public void A_dealers_order_is_pending_at_its_area_leader_with_its_ERP_copy_and_a_push()
        {
            var areaLeader = User("AL");
            var branch = Branch();
            var dealer = Dealer(areaLeader, branch);

            // Dealer documents pass "D" as the last PostDoc argument; employee posts omit it.
            Assert.Equal("MNRPOSTED", PostDoc("SO", dealer, Order(dealer, "D", dealer, "Cash"), "D"));

            var step = (JObject)Pending(areaLeader).Single();
            Assert.Equal("SO", (string)step["DocType"]);
            Assert.Equal("Cash", (string)step["PaymentMethod"]);
            Assert.Equal("1", Count(areaLeader));
            // The ERP copy in TRNSSALEORDER is found by the step's FKID. It takes the dealer's
            // branch and a warehouse of "WH" plus that branch, so branch 5 gives "WH5".
            var copy = Db("SELECT \"ID\", \"BRANCH\", \"WAREHOUSE\" FROM \"TRNSSALEORDER\" WHERE \"FKID\" = ?", (int)step["FKID"]).Rows.Cast<System.Data.DataRow>().Single();
            Assert.Equal(new object[] { branch, "WH" + branch }, new[] { copy[1], copy[2] });
            // Both order lines must be copied to TRNSSALEORDERDETAIL.
            Assert.Equal("2", DbValue("SELECT COUNT(*) FROM \"TRNSSALEORDERDETAIL\" WHERE \"FKID\" = ?", copy[0]));
            Assert.Equal("Order Alert", (string)Assert.Single(Pushes(areaLeader))["title"]);
        }

        [Fact]
        public void A_credit_order_goes_to_the_users_next_manager()
        {
            var manager = User("AL");
            var user = User("TSO", manager);
            var customer = Dealer(User("AL"), Branch());

            Assert.Equal("MNRPOSTED", PostDoc("Sale Order", user, Order(user, "E", customer, "Credit")));

            Assert.Single(Pending(manager));
            Assert.Single(Pushes(manager));
        }

        [Fact]
        public void Cash_and_other_payment_types_go_to_the_supervisor_set_up_for_that_type_with_an_approval_log()
        {
            var department = NewDepartment();
            var cashier = User("SA");
            var accounts = User("SA");
            // Cash and Cheque each have their own supervisor. One user's two orders end up with
            // different approvers, and each is logged in LGAPPROVALS against its FKID.
            Supervisor("Cash", department, cashier);
            Supervisor("Cheque", department, accounts);
            var user = User("TSO", User("AL"), department: department);
            var customer = Dealer(User("AL"), Branch());

            PostDoc("SO", user, Order(user, "E", customer, "Cash"));
            PostDoc("SO", user, Order(user, "E", customer, "Cheque"));

            foreach (var approver in new[] { cashier, accounts })
            {
                var fkid = (string)Pending(approver).Single()["FKID"];
                Assert.Equal(approver, DbValue("SELECT \"APPROVERID\" FROM \"LGAPPROVALS\" WHERE \"DOCID\" = ?", fkid));
            }
        }

        [Fact]
        public void The_same_order_posted_again_is_not_written_twice()
        {
            var areaLeader = User("AL");
            var dealer = Dealer(areaLeader, Branch());
            // The identical JSON, DocNum included, is posted twice, yet only one step and one
            // document result.
            var order = Order(dealer, "D", dealer, "Cash");

            PostDoc("SO", dealer, order, "D");
            PostDoc("SO", dealer, order, "D");

            Assert.Single(Pending(areaLeader));
            Assert.Single(Status(dealer));
        }

        [Fact]
        public void An_inactive_user_is_unauthorized()
        {
            var user = User("TSO", User("AL"), active: false);

            // An inactive user is answered "unauthorized" and no document is stored.
            Assert.Equal("unauthorized", PostDoc("SO", user, Order(user, "E", user, "Credit")));
            Assert.Empty(Status(user));
        }

        [Fact]
        public void A_dealer_without_a_branch_gets_an_error_logged_and_its_document_removed()
        {
            var areaLeader = User("AL");
            // A dealer created with branch 0 has no branch. The post answers "MNRERROR 0", logs
            // "No Branch found", and leaves neither a document nor a step behind.
            var dealer = Dealer(areaLeader, 0);

            Assert.Equal("MNRERROR 0", PostDoc("SO", dealer, Order(dealer, "D", dealer, "Cash"), "D"));

            Assert.Equal("No Branch found", DbValue("SELECT \"ERROR\" FROM \"ERRORLOG\" WHERE \"USERID\" = ?", dealer));
            Assert.Empty(Status(dealer));
            Assert.Empty(Pending(areaLeader));
        }

        [Fact]
        public void A_return_order_goes_to_the_dealers_area_leader_or_the_users_next_manager()
        {
            var areaLeader = User("AL");
            var dealer = Dealer(areaLeader, Branch());
            var manager = User("AL");
            var user = User("TSO", manager);

            // A return posted by the dealer goes to its area leader; one posted by an employee
            // goes to that user's manager. Each approver gets a Return Order Alert push.
            Assert.Equal("MNRPOSTED", PostDoc("Credit Memo", dealer, Order(dealer, "D", dealer, "Credit"), "D"));
            Assert.Equal("MNRPOSTED", PostDoc("Credit Memo", user, Order(user, "E", dealer, "Credit")));

            foreach (var approver in new[] { areaLeader, manager })
            {
                Assert.Equal("Credit Memo", (string)Pending(approver).Single()["DocType"]);
                Assert.Equal("Return Order Alert", (string)Assert.Single(Pushes(approver))["title"]);
            }
        }

        [Fact]
        public void An_accepted_cash_order_passes_to_the_supervisor_and_the_poster_is_told()
        {
            var department = NewDepartment();
            var areaLeader = User("AL", department: department);
            var supervisor = User("SA");
            Supervisor("Cash", department, supervisor);
            var dealer = Dealer(areaLeader, Branch());
            PostDoc("SO", dealer, Order(dealer, "D", dealer, "Cash"), "D");

            // The area leader's acceptance moves the step to the Cash supervisor with the remark
            // "Accepted by" plus the approver code. The dealer is told, and the document stays
            // InProgress.
            Assert.Equal("POSTED", Decide(areaLeader, "SO", "Accepted"));

            Assert.Empty(Pending(areaLeader));
            Assert.Equal("Accepted by " + areaLeader, (string)Pending(supervisor).Single()["Remarks"]);
            Assert.Single(Pushes(dealer));
            Assert.Equal(new[] { "InProgress" }, Status(dealer).Select(d => (string)d["DOCUMENTSTATE"]));
        }

        [Fact]
        public void An_accepted_credit_order_passes_to_the_approvers_next_manager()
        {
            var regional = User("RM");
            var manager = User("AL", regional);
            var user = User("TSO", manager);
            PostDoc("SO", user, Order(user, "E", Dealer(manager, Branch()), "Credit"));

            Assert.Equal("POSTED", Decide(manager, "SO", "Accepted"));

            Assert.Single(Pending(regional));
        }

        [Fact]
        public void A_return_order_accepted_by_an_approver_of_territory_minus_one_passes_to_the_credit_memo_supervisor()
        {
            var department = NewDepartment();
            // An approver with territory "-1" sends an accepted return to the Credit Memo
            // supervisor instead of his own manager.
            var manager = User("AL", User("RM"), territory: "-1", department: department);
            var supervisor = User("SA");
            Supervisor("Credit Memo", department, supervisor);
            var user = User("TSO", manager);
            PostDoc("Credit Memo", user, Order(user, "E", Dealer(manager, Branch()), "Credit"));

            Assert.Equal("POSTED", Decide(manager, "Credit Memo", "Accepted"));

            Assert.Single(Pending(supervisor));
            Assert.NotEmpty((string)Assert.Single(Pushes(user))["title"]);
        }

        [Fact]
        public void Under_a_day_first_culture_the_approval_log_keeps_todays_date_and_the_push_goes_out()
        {
            // en-GB reads dates day first. It is added to web.config only for the post and removed
            // in finally. CREATEDATE in LGAPPROVALS must still equal today, and the push must
            // still go out.
            const string dayFirst = "<globalization culture=\"en-GB\" />";
            var department = NewDepartment();
            var cashier = User("SA");
            Supervisor("Cash", department, cashier);
            var user = User("TSO", User("AL"), department: department);
            var customer = Dealer(User("AL"), Branch());
            try
            {
                EditWebConfig(config => config.Replace("<system.web>", "<system.web>" + dayFirst));
                PostDoc("SO", user, Order(user, "E", customer, "Cash"));
            }
            finally
            {
                EditWebConfig(config => config.Replace(dayFirst, ""));
            }

            var fkid = (string)Pending(cashier).Single()["FKID"];
            Assert.Equal(System.DateTime.Today, (System.DateTime)Db("SELECT \"CREATEDATE\" FROM \"LGAPPROVALS\" WHERE \"DOCID\" = ?", fkid).Rows[0][0]);
            Assert.Single(Pushes(cashier));
        }

        [Fact]
        public void A_rejected_order_is_complete_and_rejected()
        {
            var areaLeader = User("AL");
            var dealer = Dealer(areaLeader, Branch());
            PostDoc("SO", dealer, Order(dealer, "D", dealer, "Cash"), "D");

            // The document type passed to Decide is empty, and the rejection still applies to the
            // order.
            Assert.Equal("POSTED", Decide(areaLeader, "", "Rejected"));

            var doc = Status(dealer).Single();
            Assert.Equal(new[] { "Complete", "Rejected" }, new[] { (string)doc["DOCUMENTSTATE"], (string)doc["DOCUMENTSTATUS"] });
            Assert.Empty(Pending(areaLeader));
            Assert.Single(Pushes(dealer));
        }

        [Fact]
        public void An_attachment_is_saved_as_a_file_and_its_path_kept()
        {
            var regional = User("RM");
            var manager = User("AL", regional);
            var user = User("TSO", manager);
            PostDoc("SO", user, Order(user, "E", Dealer(manager, Branch()), "Credit", Png));

            Decide(manager, "SO", "Accepted");

            var path = (string)JObject.Parse((string)Pending(regional).Single()["JSONSTRING"])["Attachment"];
            // The attachment is stored as a file under Media\ExpenseDetail with a name of hex
            // digits and hyphens. The JSONSTRING forwarded to the next approver carries that path
            // instead of the Base64.
            Assert.Matches(@"^Media\\ExpenseDetail\\[0-9a-f-]+\.png$", path);
            Assert.Equal(Png, System.Convert.ToBase64String(File.ReadAllBytes(Path.Combine(Root, "src", path.Replace('\\', '/')))));
        }
    }
}
