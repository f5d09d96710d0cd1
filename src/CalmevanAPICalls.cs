/*
 * Forwards JSON from the client, unchanged, to REST endpoints under the configured LiveURL base,
 * with one method per endpoint. MeetingPlan, RoutePlan, EIvisitPlan and Demo send a POST and
 * discard the reply. Attendence and Leave first deserialize the JSON into their model types as a
 * shape check. They then POST the same raw text and return the response body, or an empty string
 * when parsing throws.
 */
using RestSharp;
using SFAWebService.Model;
using System;
using System.Collections.Generic;
using System.Configuration;
using System.Web;
using Newtonsoft.Json;

namespace SFAWebService
{
    public class CalmevanAPICalls
    {
        private string LocalURL = "http://localhost:3460/api/";
        /// <summary>
        /// The base URL is read from AppSettings when the instance is built, and each endpoint path
        /// is appended directly. A base ending in "/api/" therefore gives
        /// ".../api/MeetingPlan/Post", while a base without the trailing slash would run the path
        /// into the last segment.
        /// </summary>
        private string LiveURL = System.Configuration.ConfigurationManager.AppSettings["LiveURL"];

        public void MeetingPlan(string JsonData)
        {                                                                             
            // A new client is built for each call and the body is sent as given. The result of
            // Execute is dropped, so the caller never learns whether the POST succeeded.
            var client = new RestClient(LiveURL + "MeetingPlan/Post");
            var request = new RestRequest(Method.POST);
            request.AddHeader("Content-Type", "application/json");
            request.AddParameter("application/json", JsonData, ParameterType.RequestBody);
            client.Execute(request);
        }

        public void RoutePlan(string JsonData)
        {
            var client = new RestClient(LiveURL + "RoutePlanWeeklyAPI/Post");
            var request = new RestRequest(Method.POST);
            request.AddHeader("Content-Type", "application/json");
            request.AddParameter("application/json", JsonData, ParameterType.RequestBody);
            client.Execute(request);
        }
        
        public void EIvisitPlan(string JsonData)
        {
            var client = new RestClient(LiveURL + "EIVisitPlan/Post");
            var request = new RestRequest(Method.POST);
            request.AddHeader("Content-Type", "application/json");
            request.AddParameter("application/json", JsonData, ParameterType.RequestBody);
            client.Execute(request);
        }

        public void Demo(string JsonData)
        {
            var client = new RestClient(LiveURL + "Demo/PostDemo");
            var request = new RestRequest(Method.POST);
            request.AddHeader("Content-Type", "application/json");
            request.AddParameter("application/json", JsonData, ParameterType.RequestBody);
            client.Execute(request);
        }

        public string Attendence(string JsonData)
        {
            string output = "";
            try
            {
                // If the JSON is not an array that fits ATTENDANCE, either parse throws. The catch
                // then leaves output empty, and no POST is sent.
                List<ATTENDANCE> r = JsonConvert.DeserializeObject<List<ATTENDANCE>>(JsonData);
                ATTENDANCE[] att = JsonConvert.DeserializeObject<ATTENDANCE[]>(JsonData);

                var client = new RestClient(LiveURL + "AttendanceAPI/Post");
                var request = new RestRequest(Method.POST);
                request.AddHeader("Content-Type", "application/json");
                request.AddParameter("application/json", JsonData, ParameterType.RequestBody);
                IRestResponse response = client.Execute(request);
                // RestSharp's Execute reports network failures on the response object instead of
                // throwing, so a failed call usually yields empty Content rather than reaching the
                // catch.
                output = response.Content;
            }
            catch (Exception ex)
            {

            }
            return output;
        }

        public string Leave(string JsonData)
        {
            string output = "";
            try
            {
                // This is the same check against LeaveRequest. For example, a non-numeric empId
                // fails the int conversion, and nothing is sent.
                List<LeaveRequest> r = JsonConvert.DeserializeObject<List<LeaveRequest>>(JsonData);
                LeaveRequest[] att = JsonConvert.DeserializeObject<LeaveRequest[]>(JsonData);

                var client = new RestClient(LiveURL + "LeavesAPI/PostLeaveRequest");
                var request = new RestRequest(Method.POST);
                request.AddHeader("Content-Type", "application/json");
                request.AddParameter("application/json", JsonData, ParameterType.RequestBody);
                IRestResponse response = client.Execute(request);
                output = response.Content;
            }
            catch (Exception ex)
            {

            }
            return output;
        }
    }
}
