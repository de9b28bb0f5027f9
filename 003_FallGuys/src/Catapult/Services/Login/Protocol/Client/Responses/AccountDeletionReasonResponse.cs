/*
 * Lists account deletion reasons, numbered 0 to 4 in declaration order.
 */
namespace Catapult.Services.Login.Protocol.Client.Responses;

public enum AccountDeletionReasonResponse
{
	AccountDeleted,
	NotSpecified,
	ExpiredDeletion,
	Banned,
	BannedMaybe
}
