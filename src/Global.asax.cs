/*
 * Starts a repeating timer when the web application starts, and each tick calls
 * BusinessLogic.GetSAPNotification. The other application and session handlers are empty.
 */
using System;
using System.Configuration;
using System.Web;
using System.Web.Security;
using System.Web.SessionState;
using System.Timers;
using System.Web.Script.Serialization;
using System.Threading;


namespace SFAWebService
{
    public class Global : System.Web.HttpApplication
    {
        private void Application_Start(object sender, EventArgs e)
        {
            System.Timers.Timer myTimer = new System.Timers.Timer();
            // The ScheduleTask value is taken as milliseconds, so "60000" means one minute. A
            // missing key makes ToString throw inside Application_Start.
            myTimer.Interval = double.Parse(ConfigurationManager.AppSettings["ScheduleTask"].ToString());
            myTimer.AutoReset = true;
            // Elapsed fires on a thread-pool thread. With AutoReset on, a tick that outlasts the
            // interval can overlap the next one.
            myTimer.Elapsed += new System.Timers.ElapsedEventHandler(myTimer_Elapsed);
            myTimer.Enabled = true;
        }
        public void myTimer_Elapsed(object source, ElapsedEventArgs e)
        {
            BusinessLogic.GetSAPNotification();
        }
        protected void Application_BeginRequest(Object sender, EventArgs e)
        {
        }

        protected void Application_AuthenticateRequest(Object sender, EventArgs e)
        {
        }

        protected void Application_Error(object sender, EventArgs e)
        {
        }

        protected void Session_End(object sender, EventArgs e)
        {
        }

        protected void Application_End(object sender, EventArgs e)
        {
        }
    }
}
