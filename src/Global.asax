<%@ Application Inherits="PasSionDvDsTorE.MvcApplication" %>
