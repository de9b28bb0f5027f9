using Epic.OnlineServices;
using Epic.OnlineServices.Connect;
using Epic.OnlineServices.UserInfo;
using FG.Common;
using MIVAREX.Utility;
using PlayEveryWare.EpicOnlineServices;
using System;
using System.Collections.Generic;
using UniRx;
using UnityEngine;

namespace BrisaRa
{
    /// <summary>
    /// Resolves party members to a display name and account ID through EOS, caching one result per
    /// member ID and sharing one in-flight request per member between callers.
    /// </summary>
    public class PlatformAccountInfoService
    {
        /// <summary>
        /// Result handed to subscribers: the chosen display name, the ID that goes with it, and
        /// which account system supplied it.
        /// </summary>
        public struct AccountInfo
        {
            public string DisplayName;
            public string AccountID;
            public ExternalAccountType AccountType;
            
            public AccountInfo(string displayName, string accountID, ExternalAccountType accountType)
            {
                DisplayName = displayName;
                AccountID = accountID;
                AccountType = accountType;
            }
        }
         
        /// <summary>
        /// Console platform IDs whose players can be checked by their external console account. Any
        /// platform ID not listed here falls through to the Epic account name.
        /// </summary>
        static readonly Dictionary<string, ExternalAccountType> PlatformIdToExternalAccountTypeDict = new Dictionary<string, ExternalAccountType>()
        {
            { "ps4", ExternalAccountType.Psn },
            { "ps5", ExternalAccountType.Psn },
            { "xb1", ExternalAccountType.Xbl },
            { "xsx", ExternalAccountType.Xbl },
        };
        
        /// <summary>
        /// Resolved once, when the class is first touched, so EOSManager must already have a
        /// platform interface by then.
        /// </summary>
        static ConnectInterface _connectInterface = EOSManager.Instance.GetEOSPlatformInterface().GetConnectInterface();
        static UserInfoInterface _userInfoInterface = EOSManager.Instance.GetEOSPlatformInterface().GetUserInfoInterface();

        /// <summary>
        /// Keyed by member ID. Only successful results are cached, so a failed member is queried
        /// again on the next request.
        /// </summary>
        static Dictionary<string, AccountInfo> _CompletedUserRequests = new Dictionary<string, AccountInfo>();
        /// <summary>
        /// Holds at most one subject per member ID, so every caller during a lookup gets the same
        /// result.
        /// </summary>
        static Dictionary<string, Subject<AccountInfo>> _ActiveUserRequests = new Dictionary<string, Subject<AccountInfo>>();
        
        /// <summary>
        /// Returns a cached result at once, the pending request if one exists, or a new EOS lookup.
        /// The result is delivered on a Subject, so a caller that subscribes after completion
        /// receives nothing.
        /// </summary>
        public static IObservable<AccountInfo> RequestUserInfo(IPartyMember member, CrossPlatformMemberID providedPlatformAccountId)
        {
            string key = GetKey(member);
            
            // Return any cached values
            if (_CompletedUserRequests.TryGetValue(key, out AccountInfo foundInfo))
            {
                return Observable.Return(foundInfo);
            }
            
            // If the member is already awaiting a response, return that to be piped in to once complete
            if (_ActiveUserRequests.TryGetValue(key, out Subject<AccountInfo> request))
            {
                return request;
            }
            
            // Start user info request
            return RequestFromEos(member, providedPlatformAccountId);
        }

        /// <summary>
        /// The subject must be registered before any check that may fail, because
        /// CompleteRequestWithError finds it by key. Add would throw on a duplicate key, and
        /// RequestUserInfo prevents that by checking for an active request first.
        /// </summary>
        static Subject<AccountInfo> RequestFromEos(IPartyMember member, CrossPlatformMemberID providedPlatformAccountId)
        {
            // Create the return subject
            Subject<AccountInfo> returnSubject = new Subject<AccountInfo>();

            // Store the new subject as an active request
            _ActiveUserRequests.Add(GetKey(member), returnSubject);

            if (string.IsNullOrWhiteSpace(member.PlatformId))
            {
                // The platform ID appears to be blank at the point we should be requesting info - 
                // it should that users head right to the info page/card when joining a party and waiting for a response
                CompleteRequestWithError(
                    member,
                    "Member's PlatformId is null/empty. This code should not be called until we have their platformId");
                return returnSubject;
            }
            
            // Test if puid is valid
            if (!GetValidProductId(member, out ProductUserId productUserId))
            {
                CompleteRequestWithError(member, "RequestFromEos: Couldn't get valid product id");
                return returnSubject;
            }

            // Query product user id mapping for puid
            QueryProductUserIdMappingsOptions queryProductIdMappingsOptions = new QueryProductUserIdMappingsOptions()
            {
                LocalUserId = EOSManager.Instance.GetProductUserId(),
                ProductUserIds = new ProductUserId[] { productUserId }
            };
            GDbg.DebugLog($"[PlatformAccountInfoService] Querying puid mappings for puid: {productUserId.Obfuscate()}");
            // The mapping must be queried before GetProductUserIdMapping can read it from the
            // local EOS cache in OnQueryUserIDMapping.
            _connectInterface.QueryProductUserIdMappings(
                ref queryProductIdMappingsOptions,
                null,
                (ref QueryProductUserIdMappingsCallbackInfo data) =>
                {
                    // Handle responses
                    OnQueryUserIDMapping(data, member, providedPlatformAccountId);
                });
            return returnSubject;
        }


        /// <summary>
        /// Continues after the mapping query. It resolves the Epic account ID behind the member's
        /// puid, then checks it against the claimed console account where the platform has one.
        /// </summary>
        static void OnQueryUserIDMapping(
            QueryProductUserIdMappingsCallbackInfo data,
            IPartyMember member,
            CrossPlatformMemberID providedPlatformAccountId)
        {
            if (data.ResultCode != Result.Success)
            {
                CompleteRequestWithError(member, $"QueryProductUserIdMappings: Error calling query: {data.ResultCode}");
                return;
            }

            // Recomputed here rather than captured, so it follows the same override rule as the
            // first call.
            if (!GetValidProductId(member, out ProductUserId productUserId))
            {
                CompleteRequestWithError(member, "QueryProductUserIdMappings: Failed to get valid product id");
                return;
            }

            GDbg.DebugLog($"[PlatformAccountInfoService] Puid mapping query finished, puid: {productUserId.Obfuscate()}");
            
            GetProductUserIdMappingOptions options = new GetProductUserIdMappingOptions()
            {
                AccountIdType = ExternalAccountType.Epic,
                LocalUserId = EOSManager.Instance.GetProductUserId(),
                TargetProductUserId = productUserId
            };

            Result result = _connectInterface.GetProductUserIdMapping(ref options, out var outBuffer);
            if (result != Result.Success)
            {
                CompleteRequestWithError(member, $"GetProductUserIdMapping: Error calling query: {result}");
                return;
            }
            
            EpicAccountId epicAccountId = EpicAccountId.FromString(outBuffer);
            if (!epicAccountId.IsValid())
            {
                CompleteRequestWithError(member, $"GetProductUserIdMapping: Failed to convert string to epic account id: {outBuffer.Obfuscate()}");
                return;
            }
            
            ExternalAccountType? externalAccountType = GetExternalAccountTypeForPlatform(member.PlatformId);
            // On console platforms, the provided platform account ID is looked up on its own. It
            // must lead back to the same Epic account before the member is trusted.
            if (externalAccountType != null)
            {
                QueryUserInfoByExternalAccountOptions queryUserInfoByExternalAccountOptions = new QueryUserInfoByExternalAccountOptions()
                {
                    LocalUserId = EOSManager.Instance.GetLocalUserId(),
                    AccountType = externalAccountType.Value,
                    ExternalAccountId = providedPlatformAccountId
                };
                _userInfoInterface.QueryUserInfoByExternalAccount(
                    ref queryUserInfoByExternalAccountOptions, 
                    null,
                    (ref QueryUserInfoByExternalAccountCallbackInfo info) =>
                    {
                        OnQueryUserInfoByExternalAccountFinished(info, member, epicAccountId, productUserId, providedPlatformAccountId);
                    });
            }
            else
            {
                // Platforms without a console mapping skip the ownership check.
                QueryUserInfo(member, epicAccountId, productUserId, (string)providedPlatformAccountId);
            }
        }

        static void OnQueryUserInfoByExternalAccountFinished(
            QueryUserInfoByExternalAccountCallbackInfo data, 
            IPartyMember member,
            EpicAccountId epicAccountId,
            ProductUserId productUserId,
            CrossPlatformMemberID providedPlatformAccountId)
        {
            if (data.ResultCode != Result.Success)
            {
                CompleteRequestWithError(
                    member,
                    $"QueryUserInfoByExternalAccount failed with result: {data.ResultCode}");
                return;
            }
            
            // If the target user id matches what was in the mapping
            if (data.TargetUserId == epicAccountId)
            {
                QueryUserInfo(member, epicAccountId, productUserId, (string)providedPlatformAccountId);
            }
            else
            {
                Debug.LogError(
                    "[PlatformAccountInfoService] EpicAccountId retrieved using the provided platform account id doesn't match");
                    
                CompleteRequestWithError(
                    member,
                    "EpicAccountId retrieved using the provided platform account id doesn't match, it's suspected that user overrode the value to try pose as someone else");
            }
        }

        static void QueryUserInfo(
            IPartyMember member,
            EpicAccountId epicAccountId,
            ProductUserId productUserId,
            string providedPlatformAccountId)
        {
            QueryUserInfoOptions queryUserInfoOptions = new QueryUserInfoOptions()
            {
                LocalUserId = EOSManager.Instance.GetLocalUserId(),
                TargetUserId = epicAccountId
            };

            GDbg.DebugLog($"[PlatformAccountInfoService] Querying user info, puid: {productUserId.Obfuscate()}, epicAccountId: {epicAccountId.Obfuscate()}");

            _userInfoInterface.QueryUserInfo(
                ref queryUserInfoOptions,
                null,
                (ref QueryUserInfoCallbackInfo callbackInfo) =>
                {
                    HandleUserInfoRetrieved(ref callbackInfo, member, epicAccountId, productUserId, (CrossPlatformMemberID)providedPlatformAccountId);
                });
        }

        /// <summary>
        /// Prefers the console platform name, then falls back to the Epic display name. The
        /// AccountID is the provided console ID in the first case and the Epic account ID in the
        /// second.
        /// </summary>
        static void HandleUserInfoRetrieved(ref QueryUserInfoCallbackInfo data, IPartyMember member, EpicAccountId epicAccountId, ProductUserId targetProductUserId, CrossPlatformMemberID providedPlatformAccountId)
        {
            GDbg.DebugLog($"[PlatformAccountInfoService] Query user info finished, puid: {targetProductUserId.Obfuscate()}, epicAccountId: {epicAccountId.Obfuscate()}");

            if (data.ResultCode != Result.Success)
            {
                CompleteRequestWithError(member, $"QueryUserInfo: Query user info data was null or result was not successful. Result: {data.ResultCode}");
                return;
            }

            // Attempt to retrieve the platform name first from eos (eg gamertag/psn name) if it's singular platforms based
            // Copy  platform name from the eos cache by the target userid (localuserid needed to verify login has been verified)
            AccountInfo accountInfo;
            // Uses data.TargetUserId rather than epicAccountId. On the console path these already
            // matched.
            if (TryRetrievePlatformName(data.TargetUserId, member, out ExternalUserInfo? userInfo))
            {
                // Failed to retrieve display name
                if (userInfo == null)
                {
                    CompleteRequestWithError(member, $"TryRetrievePlatformName succeeded but returned no ExternalUserInfo");
                    return;
                }
                
                // Create new account info with this name
                accountInfo = new AccountInfo(userInfo.Value.DisplayNameSanitized, providedPlatformAccountId, userInfo.Value.AccountType);
            }
            else if (TryRetrieveEpicName(epicAccountId, targetProductUserId, out var externalAccountInfo))
            {
                if (externalAccountInfo == null)
                {
                    CompleteRequestWithError(member, $"TryRetrieveEpicName succeeded but returned no ExternalAccountInfo");
                    return;
                }

                // Find the ExternalAccountInfo by the target user id, which will be who they have been merged with (ie the epic userid)
                // Create new account info with this name (replace the display name with epic name)
                accountInfo = new AccountInfo(externalAccountInfo.Value.DisplayName, (string)(Utf8String)epicAccountId, externalAccountInfo.Value.AccountIdType);
            }
            else
            {
                CompleteRequestWithError(member, "QueryUserInfo: Failed to get display name from user info");
                return;
            }

            CompleteRequest(member, accountInfo);
        }

        /// <summary>
        /// Reads from the Connect cache filled by the earlier mapping query, so no network call is
        /// made here. Returns false if the copy fails or the name is blank.
        /// </summary>
        static bool TryRetrieveEpicName(
            EpicAccountId epicAccountId,
            ProductUserId targetProductUserId,
            out ExternalAccountInfo? outExternalAccountInfo)
        {
            GDbg.DebugLog($"[PlatformAccountInfoService] Lookup EOS name for user, puid: {targetProductUserId.Obfuscate()}, epicAccountId: {epicAccountId.Obfuscate()}");
            
            outExternalAccountInfo = null;
            CopyProductUserExternalAccountByAccountIdOptions copyUserData = new CopyProductUserExternalAccountByAccountIdOptions()
            {
                AccountId = (Utf8String)epicAccountId,
                TargetUserId = targetProductUserId
            };

            Result result = _connectInterface.CopyProductUserExternalAccountByAccountId(ref copyUserData, out outExternalAccountInfo);
            if (result != Result.Success)
            {
                GDbg.DebugLogError($"[PlatformAccountInfoService] Failed to retrieve Epic account details for user, result: {result}, puid: {targetProductUserId.Obfuscate()}, epicAccountId: {epicAccountId.Obfuscate()}");
                return false;
            }

            if (!string.IsNullOrWhiteSpace(outExternalAccountInfo?.DisplayName))
            {
                GDbg.DebugLog($"[PlatformAccountInfoService] Retrieved EOS name for user, displayName: {outExternalAccountInfo.Value.DisplayName.Obfuscate()}, puid: {targetProductUserId.Obfuscate()}, epicAccountId: {epicAccountId.Obfuscate()}");
                return true;
            }

            GDbg.DebugLogError($"[PlatformAccountInfoService] Unable to get display name for user, account info or the returned display name was null/empty. Puid: {targetProductUserId.Obfuscate()}, epicAccountId: {epicAccountId.Obfuscate()}");
            return false;

        }

        /// <summary>
        /// Returns false for platforms not in the console table, and when the copied info has no
        /// sanitized name. The caller then uses the Epic name.
        /// </summary>
        static bool TryRetrievePlatformName(
            EpicAccountId epicAccountId,
            IPartyMember member,
            out ExternalUserInfo? userInfo)
        {
            userInfo = null;

            // Find which account type to look up, needed since we don't know how the user is linked, only by their puid
            var externalAccountType = GetExternalAccountTypeForPlatform(member.PlatformId);
            if (externalAccountType == null)
            {
                // This was previously used as an error but it's ok - it will just mean that the user doesn't have their
                // accounts mixed AND is not playing on a crossplay turned on platform - since we have established they
                // are a eos player, the only way we can retrieve third party accounts is if they are cross play AND
                // one of the accounts they have linked is for that platform.
                //
                // For example. Someone on PC with Steam and Epic linked connects to someone on PSN.
                // If the PSN player invites the PC player, we can find the user account in EOS (as they have linked both
                // PSN and steam, and those are the IDs we are provided with for the party)
                // This is great but we can't lookup either of those ids via this method, we have to so via the Epic
                // account id.
                // But we don't do that as EOS has a 'preferred name' supported on the account, so we use that instead.
                GDbg.DebugLog($"[PlatformAccountInfoService] No external account type returned for user (as expected where EOS name is used), epicAccountId: {epicAccountId.Obfuscate()}, platformId: {member.PlatformId}");
                return false;
            }

            CopyExternalUserInfoByAccountTypeOptions options = new CopyExternalUserInfoByAccountTypeOptions()
            {
                AccountType = externalAccountType.Value,
                LocalUserId = EOSManager.Instance.GetLocalUserId(),
                TargetUserId = epicAccountId
            };
            var result = _userInfoInterface.CopyExternalUserInfoByAccountType(ref options, out userInfo);
            if (result == Result.Success && !string.IsNullOrWhiteSpace(userInfo?.DisplayNameSanitized))
            {
                // Compatible account type found
                GDbg.DebugLog($"[PlatformAccountInfoService] Found external account info for user, displayName: {userInfo.Value.DisplayNameSanitized.Obfuscate()}, epicAccountId: {epicAccountId.Obfuscate()}, platformId: {member.PlatformId}, externalAccountType: {externalAccountType.Value}");
                return true;
            }

            // No display name associated for external accounts, fall back to Epic username later
            GDbg.DebugLogError($"[PlatformAccountInfoService] Failed to copy external user info, result: {result}, epicAccountId: {epicAccountId.Obfuscate()}, displayName: {userInfo?.DisplayNameSanitized.Obfuscate()}");
            return false;
        }

        /// <summary>
        /// The member ID doubles as the puid string, so it is also the cache key.
        /// </summary>
        static string GetKey(IPartyMember member) => (string)member.Id;

        /// <summary>
        /// Writes the cache before notifying, so a subscriber that requests again inside OnNext
        /// gets the cached value.
        /// </summary>
        static void CompleteRequest(IPartyMember member, AccountInfo info)
        {
            GDbg.DebugLog($"[PlatformAccountInfoService] Completed request for member {member.Id.Obfuscate()}, name {info.DisplayName.Obfuscate()}, ID {info.AccountID.Obfuscate()}");
            
            string key = GetKey(member);
            
            // Cache the result
            _CompletedUserRequests[key] = info;

            // Return the result
            if (_ActiveUserRequests.TryGetValue(key, out Subject<AccountInfo> requestSubject))
            {
                requestSubject.OnNext(info);
                requestSubject.OnCompleted();
                
                _ActiveUserRequests.Remove(key);
            }
            else
            {
                GDbg.DebugLogError($"[PlatformAccountInfoService] Couldn't find subject for AccountInfo with key '{key.Obfuscate()}'. Something's gone really wrong");
            }
        }

        /// <summary>
        /// Errors are not cached. The subject is removed so a later request starts fresh.
        /// </summary>
        static void CompleteRequestWithError(IPartyMember member, string error)
        {
            // Log error
            GDbg.DebugLogError($"[PlatformAccountInfoService] Failed User request with error: {error}");

            // Return error
            string key = GetKey(member);

            if (_ActiveUserRequests.TryGetValue(key, out Subject<AccountInfo> requestSubject))
            {
                requestSubject.OnError(new Exception($"[PlatformAccountInfoService] Failed User request with error {error}"));
                _ActiveUserRequests.Remove(key);
            }
            else
            {
                GDbg.DebugLogError($"[PlatformAccountInfoService] Couldn't find subject for AccountInfo with key '{key.Obfuscate()}'. Something's gone really wrong");
            }
        }

        /// <summary>
        /// When the debug NameOverride is set, every member resolves to that puid and the validity
        /// check is skipped.
        /// </summary>
        static bool GetValidProductId(IPartyMember member, out ProductUserId productUserId)
        {
            if (!string.IsNullOrWhiteSpace(SROptions.Current.NameOverride))
            {
                productUserId = ProductUserId.FromString(SROptions.Current.NameOverride);
                return true;
            }
            
            // MemberId is the same as the product ID by design, as this makes things considerably lighter weight
            // and easier to test for finding a matching puid
            string memberId = (string) member.Id;
            productUserId = ProductUserId.FromString(memberId);
            if (!productUserId.IsValid())
            {
                GDbg.DebugLog($"[PlatformAccountInfoService] Failed to convert member id to puid: {memberId.Obfuscate()}");
                return false;
            }

            return true;
        }
        
        static ExternalAccountType? GetExternalAccountTypeForPlatform(string platformId)
        {
            return PlatformIdToExternalAccountTypeDict.TryGetValue(platformId, out var accountType) 
                ? accountType 
                : (ExternalAccountType?)null;
        }
    }
}
