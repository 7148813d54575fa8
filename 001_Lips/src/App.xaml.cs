/*
 * Reads the startup parameters passed in by the hosting page, falling back to defaults for any
 * that are missing. It passes them to a new Page, which becomes the root visual. When no debugger
 * is attached, an unhandled exception is marked handled, and a report is queued on the dispatcher.
 * That report throws a JavaScript Error in the browser window.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Net.NetworkInformation;
using System.Windows.Browser;
using System.Diagnostics;
using System.Windows.Threading;

namespace Lips {
	public partial class App : Application {

		public App() {
			this.Startup += this.Application_Startup;
			this.Exit += this.Application_Exit;
			this.UnhandledException += this.Application_UnhandledException;
			this.InitializeComponent();
		}

		private void Application_Startup(object sender, StartupEventArgs e) {
			// Load the main control
			string locId = GetHtmlParam(e, "locId", "en-US");
			string locXml = GetHtmlParam(e, "locXml", "xml/localization/en-US.xml");
			string configXml = GetHtmlParam(e, "configXml", "xml/config.xml");
			string baseUrl = GetHtmlParam(e, "baseUrl", "");

			this.RootVisual = new Page(locId,locXml,configXml,baseUrl);
		}

		/// <summary>
		/// Indexing InitParams throws KeyNotFoundException for an absent key, and catching it
		/// returns the default instead; for example, a page that passes no "baseUrl" gets "".
		/// </summary>
		string GetHtmlParam(StartupEventArgs e, string key, string defaultVal) {
			try {
				return e.InitParams[key];
			} catch (KeyNotFoundException) {
				return defaultVal;
			}
		}

		private void Application_Exit(object sender, EventArgs e) {

		}

		private void Application_UnhandledException(object sender, ApplicationUnhandledExceptionEventArgs e) {

			// With a debugger attached, the exception is left unhandled so it reaches the
			// debugger.
			if (!Debugger.IsAttached) {

				// Set the e.Handled property as true to prevent the DOM from shutting down.
				e.Handled = true;
				Deployment.Current.Dispatcher.BeginInvoke(delegate {
					ReportErrorToDOM(e);
				});
			}



		}

		private void ReportErrorToDOM(ApplicationUnhandledExceptionEventArgs e) {

			try {

				string errorMsg = e.ExceptionObject.Message + e.ExceptionObject.StackTrace;

				// Escapes the text so it fits inside the double-quoted JavaScript string below.
				// Backslashes are doubled first so the \n escapes added later are not doubled
				// again. "\r\n" is replaced before the lone "\n" and "\r", so a CRLF becomes one
				// \n rather than two.
				errorMsg = errorMsg.Replace("\\", "\\\\").Replace('"', '\'').Replace("\r\n", "\\n").Replace("\n", "\\n").Replace("\r", "\\n");

				HtmlPage.Window.Eval("throw new Error(\"Unhandled Error in Silverlight 2 Application " + errorMsg + "\");");

			} catch (Exception) {

				// If something fails here there is nothing left to do exit silently
			}

		}
	}
}
