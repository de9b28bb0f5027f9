// Stand-in for Backtrace's client component: builds each report's data and runs BeforeSend on it, then drops it (no server here).
using System;
using System.Collections.Generic;
using Backtrace.Unity.Interfaces;
using Backtrace.Unity.Model;
using Backtrace.Unity.Model.Breadcrumbs;
using UnityEngine;

namespace Backtrace.Unity
{
    public class BacktraceClient : MonoBehaviour, IBacktraceClient
    {
        /// <summary>Called with each report's data before it would be sent; returning null drops it.</summary>
        public Func<BacktraceData, BacktraceData> BeforeSend;

        private uint _reportPerMin;

        /// <summary>No breadcrumb store here, so this stays null.</summary>
        public IBacktraceBreadcrumbs Breadcrumbs => null;

        /// <summary>No metrics store here, so this stays null.</summary>
        public IBacktraceMetrics Metrics => null;

        public void Send(string message, List<string> attachmentPaths = null, Dictionary<string, string> attributes = null)
        {
            Send(new BacktraceReport(message, attributes, attachmentPaths), null);
        }

        public void Send(Exception exception, List<string> attachmentPaths = null, Dictionary<string, string> attributes = null)
        {
            Send(new BacktraceReport(exception, attributes, attachmentPaths), null);
        }

        public void Send(BacktraceReport report, Action<BacktraceResult> sendCallback)
        {
            var data = new BacktraceData(report);
            if (BeforeSend != null)
            {
                data = BeforeSend(data);
            }
            sendCallback?.Invoke(new BacktraceResult { Sent = false });
        }

        public void SetClientReportLimit(uint reportPerMin) => _reportPerMin = reportPerMin;

        public void Refresh() { }

        public bool EnableBreadcrumbsSupport() => false;

        public void EnableMetrics() { }

        public void EnableMetrics(string uniqueEventsSubmissionUrl, string summedEventsSubmissionUrl, uint timeIntervalInSec, string uniqueEventName) { }
    }
}
