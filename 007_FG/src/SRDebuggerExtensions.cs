/*
 * Saves the debug console log as a single HTML file in the persistent data folder, with a
 * screenshot, system information and the game version embedded. EmailConsoleLog first hides the
 * debug panel and runs the screenshot capture as an observable. In its callback the page is built
 * and written, the panel is shown again, the screenshot data is cleared and the subscription
 * disposes itself. The console entries go between header and footer text from ConsoleAssets. The
 * other sections replace HTML comment placeholders in the footer.
 */
using System;
using System.IO;
using System.Text;
using SRDebugger;
using SRDebugger.Internal;
using SRDebugger.Services;
using SRDebugger.Services.Implementation;
using SRDebugger.UI;
using SRF.Service;
using UniRx;
using UnityEngine;

public static class SRDebuggerExtensions
{
	public static void EmailConsoleLog(this IDebugService debugService, ConsoleAssets consoleAssets)
	{
		// Declared before it is assigned so the callback can dispose its own subscription; the
		// null check covers a callback that runs before the assignment completes.
		IDisposable screenshotObservable = null;
		screenshotObservable = ObservablesUtils.SubscribeAndLogAnyErrors(
			CaptureScreenshot(),
			_ =>
			{
				// The name pattern puts day before month and writes the month without a leading
				// zero, with seconds included so saves in the same minute get different names.
				var filePath = PersistentDataPath.Location + $"/console_{DateTime.Now:yyyy-dd-M--HH-mm-ss}.htm";

				var consoleEntriesHTML = CreateConsoleHTML();
				var systemInformationHTML = CreateSystemInformationHTML();
				var gameInformationHTML = CreateGameInformationHTML();

				// The PNG bytes are inlined as a base64 data URI, so the page needs no separate
				// image file.
				var screenshotHTML = "<img src='data:image/png;base64," + Convert.ToBase64String(BugReportScreenshotUtil.ScreenshotData) + "'/>";

				// Each placeholder must appear exactly like this in the footer text, or that
				// section is left out of the page.
				var footerHTML = consoleAssets.ConsoleFooterText.Replace("<!-- SCREENSHOT -->", screenshotHTML)
					.Replace("<!-- HARDWARE INFORMATION -->", systemInformationHTML).Replace("<!-- GAME INFORMATION -->",
						gameInformationHTML);
				File.WriteAllText(filePath, consoleAssets.ConsoleHeaderText + consoleEntriesHTML + footerHTML);

				DebugPanelServiceImpl debugPanelService = SRServiceManager.GetService<IDebugPanelService>() as DebugPanelServiceImpl;
				DebugPanelRoot root = debugPanelService.RootObject;
				root.CanvasGroup.alpha = 1;
	            
				// Clears the captured bytes once they have been written into the page.
				BugReportScreenshotUtil.ScreenshotData = null;
				
				screenshotObservable?.Dispose();
			},
			"[SRDebugger] Failed to capture screenshot");
	}


	static IObservable<Unit> CaptureScreenshot()
	{
        DebugPanelServiceImpl debugPanelService = SRServiceManager.GetService<IDebugPanelService>() as DebugPanelServiceImpl;
        DebugPanelRoot root = debugPanelService.RootObject;
        // Hides the debug panel before capture so it does not appear in the screenshot; the
        // success callback sets the alpha back to 1.
        root.CanvasGroup.alpha = 0;
		
		return BugReportScreenshotUtil.ScreenshotCaptureCo().ToObservable();
	}

	static string CreateConsoleHTML()
	{
		StringBuilder consoleContent = new StringBuilder();

		var consoleEntries = Service.Console.AllEntries;
		foreach (var consoleEntry in consoleEntries)
		{
			consoleContent.AppendLine("<div class='log-row'>");
			// The log type picks the header's CSS class, and any type not listed gets the info
			// class.
			switch (consoleEntry.LogType)
			{
				case LogType.Log:
				{
					consoleContent.Append("<div class='header header-info'>");
					break;
				}
				case LogType.Warning:
				{
					consoleContent.Append("<div class='header header-warning'>");
					break;
				}
				case LogType.Error:
				{
					consoleContent.Append("<div class='header header-error'>");
					break;
				}
				case LogType.Exception:
				{
					consoleContent.Append("<div class='header header-exception'>");
					break;
				}
				case LogType.Assert:
				{
					consoleContent.Append("<div class='header header-assert'>");
					break;
				}
				default:
				{
					consoleContent.Append("<div class='header header-info'>");
					break;
				}
			}
			consoleContent.Append("<span class='selected-marker'></span>");
			consoleContent.Append("<div class='header-text'>");
			// Angle brackets are escaped so that log text cannot open or close tags in the page.
			consoleContent.Append(consoleEntry.Message.Replace("<", "&lt;").Replace(">", "&gt;"));
			consoleContent.Append("</div>");
			consoleContent.Append("</div>");
			
			consoleContent.Append("<div class='stacktrace'>");
			// Stack trace lines are joined with <br> so they stay on separate lines in the page.
			consoleContent.Append(consoleEntry.StackTrace.Replace("<", "&lt;").Replace(">", "&gt;").Replace("\n", "<br>"));
			consoleContent.Append("</div>");

			consoleContent.Append("</div>");
		}

		return consoleContent.ToString();
	}
	
	static string CreateSystemInformationHTML()
	{
		StringBuilder systemInformationContent = new StringBuilder();
		var categories = SRServiceManager.GetService<ISystemInformationService>().CreateReport(false);
		
        systemInformationContent.AppendLine("<table class='table'><tbody>");
        // All categories are merged into one two-column table, and the category names are not
        // written out.
        foreach (var categoryDictions in categories.Values)
        {
	        foreach (var kv in categoryDictions)
	        {
		        systemInformationContent.AppendLine($"<tr><td>{kv.Key}</td><td>{kv.Value}</td></tr>");
	        }
        }
        systemInformationContent.AppendLine("</tbody></table>");

		return systemInformationContent.ToString();
	}
	
	static string CreateGameInformationHTML()
	{
		StringBuilder info = new StringBuilder();
		
		
        info.AppendLine("<table class='table'><tbody>");
        info.AppendLine("<tr><td>Version</td><td>" + Application.version + "</td></tr>");
        info.AppendLine("</tbody></table>");
		
		return info.ToString();
	}
}
