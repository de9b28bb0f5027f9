/*
 * Time units Hours, Minutes and Seconds, numbered 0 to 2.
 */
namespace Rennelor.Tools.MVVM
{
	public enum TimeUnit
	{
		Hours, Minutes, Seconds
	}
}
