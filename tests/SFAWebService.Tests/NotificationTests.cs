/*
 * Checks the notification endpoints: storing device tokens, posting messages that are logged and
 * pushed, listing them, and marking them clicked. It also checks a background timer that forwards
 * ERP notifications. Post and Notifications wrap PostNotification and GetNotifications with the
 * fixed company, engine and shared token. Pushes reads back what was sent to a user's device.
 */
using System;
using System.Linq;
using System.Threading;
using Xunit;
using static SFAWebService.Tests.Service;

namespace SFAWebService.Tests
{
    [Collection("service")]
    public class NotificationTests
    {
        /// <summary>
        /// ASMID names the recipient. A non-null token replaces the shared one, which lets a test
        /// send a wrong token.
        /// </summary>
        private static string Post(string user, string title, string message, string token = null)
        {
            return Call("PostNotification", new { CompanyName = "E", DbEngine = "HANA", Header = title, Msg = message, ASMID = user, Token = token ?? Token });
        }

        private static Newtonsoft.Json.Linq.JArray Notifications(string user, string top = "10")
        {
            return List("GetNotifications", new { top, where = "0", DbEngine = "HANA", UserID = user, Token, CompanyName = "E" });
        }

        [Fact]
        public void SaveNotificationToken_stores_a_device_token_and_updates_it_for_the_same_device()
        {
            var user = NewCode();
            // Both tokens are saved for the same device ID; the second replaces the first, so one
            // row remains.
            foreach (var token in new[] { "first-" + user, "second-" + user })
                Call("SaveNotificationToken", new { fbtoken = token, CompanyName = "E", SapUserID = user, deviceID = "dev" + user, Token, AndroidVersion = "9", DbEngine = "HANA" });

            var rows = Db("SELECT \"TOKEN\" FROM \"NOTIFICATIONSTORE\" WHERE \"USERCODE\" = ?", user);
            Assert.Equal("second-" + user, Assert.Single(rows.Rows.Cast<System.Data.DataRow>())[0]);
        }

        [Fact]
        public void PostNotification_logs_the_message_and_pushes_it_to_the_users_device()
        {
            var user = User("TSO");
            Post(user, "Hello", "A message");
            // The post with a wrong token is refused and adds no push, which is why exactly one
            // push is expected below.
            Assert.Equal("\"ERROR: Invalid Token\"", Post(user, "Hello", "Without a token", "wrong"));

            var push = Assert.Single(Pushes(user));
            Assert.Equal("Hello", (string)push["title"]);
            Assert.Equal("A message", (string)push["body"]);
            // The push carries the NOTIFICATIONLOG ID, which links it to the logged message.
            Assert.Equal(DbValue("SELECT \"ID\" FROM \"NOTIFICATIONLOG\" WHERE \"USERCODE\" = ?", user), (string)push["id"]);
        }

        [Fact]
        public void A_push_for_a_user_without_a_token_is_logged_but_not_sent()
        {
            // A bare NewCode has no User record and no device token, so the message is logged but
            // not pushed.
            var user = NewCode();
            Post(user, "Hello", "Nobody's device");

            Assert.Equal("Nobody's device", (string)Assert.Single(Notifications(user))["MESSAGE"]);
            Assert.Empty(Pushes(user));
        }

        [Fact]
        public void GetNotifications_lists_the_users_messages_up_to_top()
        {
            var user = User("TSO");
            Post(user, "One", "first");
            Post(user, "Two", "second");
            Post(NewCode(), "Other", "someone else's");

            Assert.Equal(new[] { "first", "second" }, Notifications(user).Select(n => (string)n["MESSAGE"]));
            // With top 1, only the earliest message comes back.
            Assert.Equal("first", (string)Assert.Single(Notifications(user, "1"))["MESSAGE"]);
        }

        [Fact]
        public void UpdateNotificationStatus_marks_the_notification_clicked()
        {
            var user = User("TSO");
            Post(user, "Hello", "Click me");
            var id = (string)Notifications(user).Single()["ID"];
            // A new notification starts unclicked.
            Assert.False((bool)Notifications(user).Single()["ISCLICKED"]);

            Call("UpdateNotificationStatus", new { CompanyName = "E", Token, notificationid = id, AndroidVersion = "9", DbEngine = "HANA" });

            Assert.True((bool)Notifications(user).Single()["ISCLICKED"]);
        }

        [Fact]
        public void The_timer_pushes_each_unsent_ERP_notification_to_its_user_and_area_leader_and_marks_it_sent()
        {
            var areaLeader = User("AL");
            var dealer = Dealer(areaLeader, 1);
            var entry = DbValue("INSERT INTO \"SAPNOTIFICATION\" (\"U_DocType\", \"U_User\", \"U_Msg1\", \"U_Msg2\") VALUES ('Invoice', ?, 'Invoice 55', 'is ready') RETURNING \"DocEntry\"", dealer);

            // The timer runs on its own schedule, so the test polls every 500 ms for up to 30
            // seconds for U_Sent to become Y before asserting.
            var deadline = DateTime.Now.AddSeconds(30);
            while (DbValue("SELECT \"U_Sent\" FROM \"SAPNOTIFICATION\" WHERE \"DocEntry\" = ?", int.Parse(entry)) != "Y" && DateTime.Now < deadline)
                Thread.Sleep(500);

            Assert.Equal("Y", DbValue("SELECT \"U_Sent\" FROM \"SAPNOTIFICATION\" WHERE \"DocEntry\" = ?", int.Parse(entry)));
            // The dealer and his area leader each get one push. Its body starts with U_Msg1 and
            // U_Msg2 joined by a space.
            foreach (var user in new[] { dealer, areaLeader })
            {
                var push = Assert.Single(Pushes(user));
                Assert.Equal("Invoice", (string)push["title"]);
                Assert.StartsWith("Invoice 55 is ready", (string)push["body"]);
            }
        }
    }
}
