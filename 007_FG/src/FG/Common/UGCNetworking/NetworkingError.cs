/*
 * Wraps a problem-details response from the Catapult service in a readonly value and, once at
 * construction, maps its integer error code onto WebResponseErrorCode when that number is a
 * defined member, leaving ErrorCode null otherwise. RawErrorCode, Status and Title read straight
 * through to the wrapped details, so the original number stays available even when no member
 * matches. ToString joins the title with the member name, or with the raw number when there is no
 * match.
 */
namespace FG.Common.UGCNetworking
{
	public readonly struct NetworkingError
	{
		public readonly CatapultProblemDetails CatapultProblemDetails;
		/// <summary>
		/// Null when the server's code is not a member of WebResponseErrorCode; RawErrorCode still
		/// holds the number either way.
		/// </summary>
		public readonly WebResponseErrorCode? ErrorCode;

		public int RawErrorCode => CatapultProblemDetails.ErrorCode;
		public int Status => CatapultProblemDetails.Status;
		public string Title => CatapultProblemDetails.Title;

		public NetworkingError(CatapultProblemDetails catapultProblemDetails)
		{
			CatapultProblemDetails = catapultProblemDetails;
			ErrorCode = ParseWebResponseErrorCode(catapultProblemDetails.ErrorCode);
		}

		public override string ToString()
		{
			// With a title of "Not found" and code 913000008 this gives "Not found -
			// LevelNotFound"; with an unlisted code such as 42 it gives "Not found - 42".
			string typeString = ErrorCode.HasValue ? ErrorCode.Value.ToString() : CatapultProblemDetails.ErrorCode.ToString();
			return $"{Title} - {typeString}";
		}


		//These are the values which the Game client must handle. Other values are returned by catapult to the player
		//but can not be handled in game but the player is informed about them
		public static WebResponseErrorCode? ParseWebResponseErrorCode(int serverError) =>
			System.Enum.IsDefined(typeof(WebResponseErrorCode), serverError)
				? (WebResponseErrorCode?)serverError
				: null;

		/// <summary>
		/// Members fall in numeric ranges: 915000xxx under the Catapult heading, 913000xxx for
		/// general level errors, 913001xxx for storage and 913002xxx for level state; only numbers
		/// listed here become a non-null ErrorCode.
		/// </summary>
		public enum WebResponseErrorCode
		{
			//Catapult
			// These error cover when the service itself has returned an invalid response to a request 
			JsonFileSizeMaxLimit = 915000001,
			ThumbnailSizeMaxLimit = 915000002,
			CreativeModeIsDisabled = 915000003,
			CreativeModePrivateLobbiesIsDisabled = 915000004,
			CreativeModeWriteToServerIsDisabled = 915000005,
			UnexpectedContentType = 915000006,
			UnexpectedValueFromKey = 915000007,
			UnexpectedEncoding = 915000008,
			UnexpectedNumberOfPlayers = 915000009,
			UnexpectedFilename = 915000010,
			InvalidSignatureForFile = 915000011,
			UnexpectedErrorUploadingFile = 915000012,
			EmptyFile = 915000013,
			JsonFileIsRequired = 915000014,
			ThumbnailIsRequired = 915000015,
			TitleIsRequired = 915000016,
			DescriptionIsRequired = 915000017,
			MaxNumberOfPlayersRequired = 915000018,
			InvalidViolationCode = 915000021,
			UnhandledExceptionWhileProcessingRequest = 113000000,

			ExceptionInProcessing = 913000001,
			PlayerIdNotFound = 913000002, //[EOS Overload criteria]
			TitleNotFound = 913000003,
			DescriptionNotFound = 913000004,
			MaxPlayersInvalid = 913000005,

			ShareCodeNotFound = 913000006,
			VersionInvalid = 913000007,
			LevelNotFound = 913000008, //[Missing level for preview]

			ThumbnailImageNotFound = 913000009,
			JsonLevelNotFound = 913000010,
			LevelNotAvailable = 913000011,
			LevelNotOwnedByPlayer = 913000012,
			LevelVersionNotFound = 913000013,
			LevelSlotsLimitReached = 913000014, //[Level quota reached]
			TitleExceedsSize = 913000015,
			DescriptionExceedsSize = 913000016,
			LevelBlobContentNotInitialized = 913000017,

			LevelTitleIsToxic = 913000018,
			LevelDescriptionIsToxic = 913000019,
			ModerationApiUnavailable = 913000020,
			InvalidCallContext = 913000021,
			MissingContentTargeting = 913000022,
			CallContextNotFound = 913000023,//[EOS Overload criteria]
			LevelIdNotFound = 913000024, //[EOS Overload criteria]
			LevelNotFoundById = 913000025,

			LevelHasNoVersionsToModerate = 913000026,
			InvalidReportReasonCode = 913000027,
			ReportedLevelIsTheOwner = 913000028,

			Storage_RepeatedLevelName = 913001001,
			Storage_DuplicateShareCode = 913001002,
			Storage_LevelNotFound = 913001003,

			LevelState_ArchiveLevelWhenPublished = 913002001,
			LevelState_LevelIsAlreadyPublished = 913002002,
			LevelState_PublishLevelWhenArchived = 913002003,
			LevelState_LevelIsUnpublished = 913002004,
			LevelState_UnpublishLevelWhenArchived = 913002005,
			LevelState_LevelVersionNotFound = 913002006,
			LevelState_LevelVersionIsNotDraft = 913002007,
			
			/// <summary>
			/// Shares 113000000 with UnhandledExceptionWhileProcessingRequest, so that number
			/// parses to a defined member but ToString may print either name.
			/// </summary>
			EOS_NotLoggedIn = 113000000
		}
	}
}
