<%@ Application Inherits="SFAWebService.Global" Language="C#" %>
