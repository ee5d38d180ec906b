<%@ Application Inherits="PasSionDvDsTorE.MvcApplication" Language="C#" %>
