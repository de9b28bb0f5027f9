/*
 * Anomaly severities are declared from None through Terminal, valued 0 to 4.
 */
namespace FallGuys.CheatMonitor;

public enum AnomalySeverity
{
	None,
	Minor,
	Medium,
	Major,
	Terminal
}
