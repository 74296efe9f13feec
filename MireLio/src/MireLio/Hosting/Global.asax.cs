/*
 * Ties the web application's lifecycle to the database layer: at start it initializes WebDb and
 * loads Config, and for each request it builds a DbOpr from Config's connection string and Kind,
 * keeps it in Context.Items, and clears it when the request ends.
 */
using System;
using System.Web;
using System.Web.Caching;
using System.Web.SessionState;
using Quanerel.Web;
using Quanerel.Core;

namespace MireLio.Hosting
{
	public class Global : System.Web.HttpApplication
	{
      #region Application events
      protected void Application_Start(Object sender, EventArgs e)
      {
          WebDb.InitApp();
          MireLio.Hosting.Config.Init();
          // Config.Init must come first because this constructor reads the fields it sets.
          Context.Items["DbOpr"] = new DbOpr(MireLio.Hosting.Config.ConnectionString,MireLio.Hosting.Config.Kind);
      }
      protected void Session_Start(Object sender, EventArgs e)
      {

      }

      protected void Application_BeginRequest(Object sender, EventArgs e)
      {
          // Context.Items lives only for the current request, so each request gets its own DbOpr.
          Context.Items["DbOpr"] = new DbOpr(MireLio.Hosting.Config.ConnectionString, MireLio.Hosting.Config.Kind);
      }

      protected void Application_AuthenticateRequest(Object sender, EventArgs e)
      {

      }

      /// <summary>
      /// Expects the DbOpr stored under the same key by Application_BeginRequest.
      /// </summary>
      protected void Application_EndRequest(Object sender, EventArgs e)
      {
          (Context.Items["DbOpr"] as DbOpr).Clear();
      }

      protected void Application_Error(Object sender, EventArgs e)
      {

      }

      protected void Session_End(Object sender, EventArgs e)
      {

      }

      protected void Application_End(Object sender, EventArgs e)
      {

      }
      #endregion
    }
}
