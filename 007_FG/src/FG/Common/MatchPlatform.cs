/*
 * Match platforms numbered consecutively, from Unknown at 0 to Ports3 at 12.
 */
namespace FG.Common
{
	public enum MatchPlatform
	{
		Unknown,
		LocalDev,
		Crossplay,
		PS4,
		PC,
		PS5,
		XB1,
		XSX,
		Switch,
		Playstation,
		Xbox,
		Nintendo,
		Ports3,
	}
}
