using Epic.OnlineServices;
using Epic.OnlineServices.UserInfo;
using PlayEveryWare.EpicOnlineServices;

/// <summary>
/// Name helpers shared by the platform identity providers.
/// </summary>
public static class IdentityProviderUtils
{
	/// <summary>
	/// The signed-in EOS user's display name; before sign-in, or when EOS has no name for the user,
	/// the name generated for the player.
	/// </summary>
	public static string GetEosOrGeneratedName()
	{
		var localUserId = EOSManager.Instance.GetLocalUserId();
		if (localUserId != null)
		{
			var options = new CopyUserInfoOptions
			{
				LocalUserId = localUserId,
				TargetUserId = localUserId
			};
			if (EOSManager.Instance.GetEOSUserInfoInterface().CopyUserInfo(ref options, out UserInfoData? userInfo) == Result.Success &&
				userInfo.HasValue && !string.IsNullOrEmpty(userInfo.Value.DisplayName))
			{
				return userInfo.Value.DisplayName;
			}
		}

		return PlayerGeneratedNameManager.Instance.GeneratedName;
	}
}
