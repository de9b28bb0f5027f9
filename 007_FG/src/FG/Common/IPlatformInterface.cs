using UniRx;
using static FG.Common.PlatformServices;

namespace FG.Common
{
	/// <summary>
	/// Outcome of asking the platform to resolve a missing permission; Declined means the player
	/// refused, not a failure.
	/// </summary>
	public enum ResolvePermissionResult
	{
		Allowed,
		Declined,
		Error,

		Granted = Allowed,
		Success = Allowed,
		NotAllowed = Declined,
	}
	public delegate void OnResolvePermissionFinished(ResolvePermissionResult result);
	public enum PlatformPermissions
	{
		Multiplayer,
		Crossplay,
		Network,
		CrossPlatformFriends,

		// The names the client asks for cross-platform play and communication under.
		Crossplatform = Crossplay,
		CrossplayCommunication = Crossplay,
		CrossplayMatchmaking = Crossplay,
	}
	public interface IPlatformInterface
	{
		void Initialize();
		/// <summary>
		/// Checks the permission without any UI; use CheckAndResolveUserPermission when the player
		/// may be prompted.
		/// </summary>
		bool CheckUserPermission(PlatformPermissions permission);
		
		/// <summary>
		/// If the platform supports it, resolve the permission issue by opening up the overlay, and asking the player to sign out then in
		/// </summary>
		void CheckAndResolveUserPermission(PlatformPermissions permission, OnResolvePermissionFinished finishedCallback);
	}
}
