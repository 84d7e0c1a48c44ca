<%@ WebService Language="C#" Class="SGTSC.WebService.SgtscWebService" %>
