<%@ Application Language="C#" Inherits="MireLio.Hosting.Global" %>
