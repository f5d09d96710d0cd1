/*
 * Exercises the read-only lookup endpoints the app pulls master data from. Most calls go through
 * List, which returns the response as a JArray; they pass the token, a row limit top and a paging
 * key where. Tests seed rows with Db and compare one column, picked out by Column, with the seeded
 * values. Some tables are not narrowed by a fresh branch, user or version; for those, Last records
 * the current highest ID first so that only the rows the test inserts come back. The final test
 * checks that a wrong token yields the error string instead of rows.
 */
using Newtonsoft.Json.Linq;
using System.Linq;
using Xunit;
using static SFAWebService.Tests.Service;

namespace SFAWebService.Tests
{
    [Collection("service")]
    public class MasterDataTests
    {
        /// <summary>
        /// Reads one field from each row as a string, in response order, so the assertions check
        /// order as well as content.
        /// </summary>
        private static string[] Column(JArray rows, string name) => rows.Select(r => (string)r[name]).ToArray();

        /// <summary>The highest ID of a table now: as "where", only rows added after it come back.</summary>
        private static string Last(string table) => DbValue("SELECT COALESCE(MAX(\"ID\"), 0) FROM \"" + table + "\"");

        [Fact]
        public void GetCustomer_gives_a_dealer_its_own_record_and_anyone_else_the_customers_assigned_to_them()
        {
            var areaLeader = User("AL");
            var dealer = Dealer(areaLeader, 1);
            var other = Dealer(areaLeader, 1);
            // A dealer under a different area leader is created so that the assigned list must
            // leave it out.
            Dealer(User("AL"), 1);

            // UserType D asks for the dealer's own record; E asks for the customers assigned to
            // the caller.
            var own = List("GetCustomer", new { top = "100", where = "0", DbEngine = "HANA", UserID = dealer, CompanyName = "E", Token, dbv = -1, UserType = "D" });
            var assigned = List("GetCustomer", new { top = "100", where = "0", DbEngine = "HANA", UserID = areaLeader, CompanyName = "E", Token, dbv = -1, UserType = "E" });

            Assert.Equal(new[] { dealer }, Column(own, "CARDCODE"));
            Assert.Equal(new[] { dealer, other }, Column(assigned, "CARDCODE"));
        }

        [Fact]
        public void GetPolicy_returns_the_branchs_policies_newer_than_the_apps_data_version()
        {
            var branch = "branch" + NewCode();
            // Only 'new' is both in the branch and above the data version 1 passed as dbv. 'old'
            // is at version 1 and 'elsewhere' is in another branch.
            Db("INSERT INTO \"POLICY\" (\"NAME\", \"BRANCH\", \"VERSION\") VALUES ('old', ?, 1), ('new', ?, 2), ('elsewhere', 'x', 2)", branch, branch);

            var rows = List("GetPolicy", new { top = "100", where = "0", DbEngine = "HANA", UserID = "1", CompanyName = "E", dbv = 1, Token, BranchName = branch });

            Assert.Equal(new[] { "new" }, Column(rows, "NAME"));
        }

        [Fact]
        public void GetItemMaster_returns_the_branchs_items_at_most_top_of_them_after_where()
        {
            var branch = "branch" + NewCode();
            Db("INSERT INTO \"SALESBLANKET\" (\"ITEMCODE\", \"ITEMNAME\", \"PRICE\", \"BRANCH\") VALUES ('A', 'a', 1, ?), ('B', 'b', 2, ?), ('C', 'c', 3, ?)", branch, branch, branch);
            var first = List("GetItemMaster", new { top = "2", where = "0", DbEngine = "HANA", dbv = -1, Token, branchname = branch, CompanyName = "E" });
            // With top 2, the first page is A and B. Passing B's ID as where returns only C, so
            // where is an exclusive lower bound on ID.
            var rest = List("GetItemMaster", new { top = "2", where = (string)first[1]["ID"], DbEngine = "HANA", dbv = -1, Token, branchname = branch, CompanyName = "E" });

            Assert.Equal(new[] { "A", "B" }, Column(first, "ITEMCODE"));
            Assert.Equal(new[] { "C" }, Column(rest, "ITEMCODE"));
        }

        [Fact]
        public void GetDiscountSlabs_returns_the_slabs()
        {
            // Last is read before the insert, so the two new slabs are the only rows with a higher
            // ID.
            var where = Last("DISCOUNTSLAB");
            Db("INSERT INTO \"DISCOUNTSLAB\" (\"FROMQTY\", \"TOQTY\", \"DISCOUNT\") VALUES (1, 10, 2), (11, 50, 5)");

            var rows = List("GetDiscountSlabs", new { top = "100", where, DbEngine = "HANA", Token, CompanyName = "E" });

            // DISCOUNT is read as decimal, and the two values must come back in insertion order.
            Assert.Equal(new[] { 2m, 5m }, rows.Select(r => (decimal)r["DISCOUNT"]));
        }

        [Fact]
        public void GetCropMaster_returns_the_crops()
        {
            var where = Last("CROP");
            Db("INSERT INTO \"CROP\" (\"NAME\") VALUES ('Wheat'), ('Cotton')");

            var rows = List("GetCropMaster", new { top = "100", where, DbEngine = "HANA", dbv = -1, Token, CompanyName = "E" });

            Assert.Equal(new[] { "Wheat", "Cotton" }, Column(rows, "NAME"));
        }

        [Fact]
        public void GetExtraDiscount_returns_the_extra_discounts()
        {
            var where = Last("EXTRADISCOUNT");
            Db("INSERT INTO \"EXTRADISCOUNT\" (\"NAME\", \"DISCOUNT\") VALUES ('Season', 3)");

            var rows = List("GetExtraDiscount", new { top = "100", where, DbEngine = "HANA", Token, CompanyName = "E" });

            Assert.Equal(new[] { "Season" }, Column(rows, "NAME"));
        }

        [Fact]
        public void GetPolicybalance_gives_a_dealer_its_balances_and_an_area_leader_those_of_his_dealers()
        {
            var areaLeader = User("AL");
            var dealer = Dealer(areaLeader, 1);
            var other = Dealer(areaLeader, 1);
            // Each dealer gets one balance row. The dealer alone sees its own, and the area leader
            // sees both of his dealers' rows.
            Db("INSERT INTO \"POLICYBALANCE\" (\"CARDCODE\", \"POLICYID\", \"BALANCE\") VALUES (?, 1, 10), (?, 1, 20)", dealer, other);

            var own = List("GetPolicybalance", new { top = "100", where = "0", DbEngine = "HANA", UserID = dealer, Token, CompanyName = "E", UserType = "D" });
            var pocket = List("GetPolicybalance", new { top = "100", where = "0", DbEngine = "HANA", UserID = areaLeader, Token, CompanyName = "E", UserType = "E" });

            Assert.Equal(new[] { dealer }, Column(own, "CARDCODE"));
            Assert.Equal(new[] { dealer, other }, Column(pocket, "CARDCODE"));
        }

        [Fact]
        public void GetLoginInformation_returns_the_users_record_only_for_the_right_password()
        {
            var user = User("TSO");

            // The credentials follow the pattern User sets up, "user" and "pw" plus the code. A
            // correct login returns the record without a PASSWORD field; a wrong password returns
            // an empty array.
            var login = List("GetLoginInformation", new { UserName = "user" + user, Password = "pw" + user, DbEngine = "HANA", Token, CompanyName = "E", UserType = "E" });
            var wrong = List("GetLoginInformation", new { UserName = "user" + user, Password = "wrong", DbEngine = "HANA", Token, CompanyName = "E", UserType = "E" });

            Assert.Equal(new[] { user }, Column(login, "USERCODE"));
            Assert.Null(login[0]["PASSWORD"]);
            Assert.Empty(wrong);
        }

        [Fact]
        public void GetUserPocket_returns_the_area_leaders_dealers_all_of_them_or_a_page()
        {
            var areaLeader = User("AL");
            var dealers = new[] { Dealer(areaLeader, 1), Dealer(areaLeader, 1) };

            // Empty Top and Where return every dealer of the area leader. Top 1 with Where 0
            // returns just the first, in the same order.
            var all = List("GetUserPocket", new { UserCode = areaLeader, DbEngine = "HANA", Token, CompanyName = "E", Top = "", Where = "" });
            var page = List("GetUserPocket", new { UserCode = areaLeader, DbEngine = "HANA", Token, CompanyName = "E", Top = "1", Where = "0" });

            Assert.Equal(dealers, Column(all, "CARDCODE"));
            Assert.Equal(dealers.Take(1), Column(page, "CARDCODE"));
        }

        [Fact]
        public void GetResultSAP_runs_the_query_it_is_sent_and_changes_nothing()
        {
            var crop = "crop" + NewCode();
            Db("INSERT INTO \"CROP\" (\"NAME\") VALUES (?)", crop);

            var rows = List("GetResultSAP", new { Q = "SELECT 2 + 3 AS \"SUM\"", Token });
            // The SELECT's rows come back, while the UPDATE sent the same way must leave the crop
            // untouched, which the count of 1 confirms.
            Call("GetResultSAP", new { Q = "UPDATE \"CROP\" SET \"NAME\" = 'changed' WHERE \"NAME\" = '" + crop + "'", Token });

            Assert.Equal(5, (int)rows.Single()["SUM"]);
            Assert.Equal("1", DbValue("SELECT COUNT(*) FROM \"CROP\" WHERE \"NAME\" = ?", crop));
        }

        [Fact]
        public void GetCropBrands_returns_the_branchs_crop_brands()
        {
            var branch = "branch" + NewCode();
            Db("INSERT INTO \"CROPBRAND\" (\"CROPID\", \"BRAND\", \"BRANCH\") VALUES (1, 'Green', ?), (1, 'Other', 'x')", branch);

            var rows = List("GetCropBrands", new { Top = "100", where = "0", DbEngine = "HANA", dbv = -1, Token, branchName = branch, CompanyName = "E" });

            Assert.Equal(new[] { "Green" }, Column(rows, "BRAND"));
        }

        [Fact]
        public void GetInvoiceInfo_returns_the_invoice()
        {
            var invoice = "INV" + NewCode();
            Db("INSERT INTO \"INVOICE\" VALUES (?, 'C1', DATE '2026-12-01', 450)", invoice);

            var rows = List("GetInvoiceInfo", new { DbEngine = "HANA", dbv = 0, Token, CompanyName = "E", UserType = "E", InvoiceNo = invoice });

            Assert.Equal(450m, (decimal)rows.Single()["DOCTOTAL"]);
        }

        [Fact]
        public void GetEmployeeVehicle_returns_the_employees_vehicles()
        {
            // A fresh numeric code serves as the employee ID, so only the two inserted vehicles
            // match.
            var employee = int.Parse(NewCode());
            Db("INSERT INTO \"VEHICLE\" VALUES (?, 'LEA-1', 'Bike'), (?, 'LEA-2', 'Car')", employee, employee);

            var rows = List("GetEmployeeVehicle", new { DbEngine = "HANA", dbv = 0, Token, CompanyName = "E", UserType = "E", EmployeeID = employee });

            Assert.Equal(new[] { "LEA-1", "LEA-2" }, Column(rows, "VEHICLENO"));
        }

        [Fact]
        public void GetExpenseMasterData_returns_each_expense_grouping_as_a_serialised_list()
        {
            // The new category gets a version one above the current maximum, and that maximum is
            // sent as dbv, so it is the only newer category.
            var version = int.Parse(DbValue("SELECT COALESCE(MAX(\"VERSION\"), 0) FROM \"EXPENSECATEGORY\""));
            Db("INSERT INTO \"EXPENSECATEGORY\" (\"NAME\", \"VERSION\") VALUES ('Travel', ?)", version + 1);

            var groups = JObject.Parse(Call("GetExpenseMasterData", new { DbEngine = "HANA", dbv = version, Token, CompanyName = "E" }));

            Assert.Equal(new[] { "Travel" }, Column(JArray.Parse((string)groups["ExpenseCategories"]), "NAME"));
            // Each grouping is a JSON array serialised into a string property and must be parsed a
            // second time. For the other three groupings it is enough that they parse.
            Assert.All(new[] { "ExpenseGroupSubTypes", "ExpenseTypes", "ExpenseDetails" }, name => JArray.Parse((string)groups[name]));
        }

        [Fact]
        public void A_wrong_token_gets_no_data()
        {
            // The error comes back as a JSON-encoded string, hence the inner quotes.
            Assert.Equal("\"ERROR: Invalid Token\"", Call("GetCropMaster", new { top = "100", where = "0", DbEngine = "HANA", dbv = -1, Token = "wrong", CompanyName = "E" }));
            Assert.Equal("\"ERROR: Invalid Token\"", Call("GetCustomer", new { top = "100", where = "0", DbEngine = "HANA", UserID = "1", CompanyName = "E", Token = "wrong", dbv = -1, UserType = "E" }));
        }
    }
}
