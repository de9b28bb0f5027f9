using Backtrace.Unity.Model;
using BrisaRa.CatapultServices;

public static class BacktraceClientSetup
{
	/// <summary>
	/// Listed exception types are not reported by the crash reporter.
	/// </summary>
	public static void ConfigureBacktraceExceptionAndErrorBlacklists()
    {
		// Add exceptions triggered by downloading new game material which should not be reported.
		ReportToolWrapper.ExceptionBlacklist.Add(typeof(GamefuelContentDownloader.DownloadFailedException));
		ReportToolWrapper.ExceptionBlacklist.Add(typeof(GamefuelContentService.DownloadCancelledException));
	}
}
