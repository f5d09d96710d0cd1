<%@ WebService Language="C#" Class="SFAWebService.Service1" %>
