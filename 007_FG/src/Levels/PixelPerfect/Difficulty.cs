/*
 * Three difficulty levels: Easy (0), Medium (1) and Hard (2).
 */
namespace Levels.PixelPerfect
{
	public enum Difficulty
	{
		Easy, Medium, Hard
	}
}
