<%@ Application Inherits="Project_Ead_EDEAL.MvcApplication" Language="C#" %>
