/*
 * Tests by exact string equality whether a profile carries a tag. A null profile or a null tag
 * list yields false.
 */
using FallGuys.Player.Protocol.Client.Profile;

namespace BrisaRa
{
	public static class ProfileDtoExtensions
	{
		public static bool HasTag(this ProfileDto profileDto, string tag)
		{
			if (profileDto?.Tags == null)
			{
				return false;
			}
			int i = 0;
			for (int count = profileDto.Tags.Count; i < count; i++)
			{
				if (profileDto.Tags[i] == tag)
				{
					return true;
				}
			}
			return false;
		}
	}
}
