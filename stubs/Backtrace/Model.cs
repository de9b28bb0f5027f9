// Stand-in for Backtrace's report model: a report, the data built from it with its attributes, and the result of sending.
using System;
using System.Collections.Generic;

namespace Backtrace.Unity.Model
{
    public class BacktraceReport
    {
        public Exception Exception { get; }
        public string Message { get; }
        public Dictionary<string, string> Attributes { get; }
        public List<string> AttachmentPaths { get; }

        public BacktraceReport(string message, Dictionary<string, string> attributes = null, List<string> attachmentPaths = null)
        {
            Message = message;
            Attributes = attributes ?? new Dictionary<string, string>();
            AttachmentPaths = attachmentPaths ?? new List<string>();
        }

        public BacktraceReport(Exception exception, Dictionary<string, string> attributes = null, List<string> attachmentPaths = null)
            : this(exception?.Message, attributes, attachmentPaths)
        {
            Exception = exception;
        }
    }

    public class BacktraceAttributes
    {
        public Dictionary<string, string> Attributes { get; }

        public BacktraceAttributes(Dictionary<string, string> attributes)
        {
            Attributes = new Dictionary<string, string>(attributes ?? new Dictionary<string, string>());
        }
    }

    public class BacktraceData
    {
        public BacktraceReport Report { get; }
        public BacktraceAttributes Attributes { get; }

        public BacktraceData(BacktraceReport report)
        {
            Report = report;
            Attributes = new BacktraceAttributes(report?.Attributes);
        }
    }

    /// <summary>What came of a send; here nothing is ever sent.</summary>
    public class BacktraceResult
    {
        public bool Sent { get; internal set; }
    }
}

namespace Backtrace.Unity.Model.Breadcrumbs
{
    /// <summary>
    /// This stub declares no members, whereas Backtrace's breadcrumbs interface offers logging
    /// calls such as Debug and Warning.
    /// </summary>
    public interface IBacktraceBreadcrumbs
    {
    }
}

namespace Backtrace.Unity.Interfaces
{
    /// <summary>
    /// Empty here, whereas Backtrace's metrics interface offers calls to add unique and summed
    /// events.
    /// </summary>
    public interface IBacktraceMetrics
    {
    }

    /// <summary>What a Backtrace client offers the game.</summary>
    public interface IBacktraceClient
    {
        Model.Breadcrumbs.IBacktraceBreadcrumbs Breadcrumbs { get; }
        IBacktraceMetrics Metrics { get; }
        void Send(string message, List<string> attachmentPaths = null, Dictionary<string, string> attributes = null);
        void Send(Exception exception, List<string> attachmentPaths = null, Dictionary<string, string> attributes = null);
        void Send(Model.BacktraceReport report, Action<Model.BacktraceResult> sendCallback);
        void SetClientReportLimit(uint reportPerMin);
        void Refresh();
        bool EnableBreadcrumbsSupport();
        void EnableMetrics();
        void EnableMetrics(string uniqueEventsSubmissionUrl, string summedEventsSubmissionUrl, uint timeIntervalInSec, string uniqueEventName);
    }
}
