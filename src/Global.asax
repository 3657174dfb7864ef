<%@ Application Inherits="KendoUIMvcApplication6.MvcApplication" Language="C#" %>
