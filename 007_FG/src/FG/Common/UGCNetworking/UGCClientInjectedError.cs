/*
 * Wraps an optional client-side error code used for UGC request failures; the default value has no
 * code and prints "No Error". The codes are grouped in families of 16 values, each family starting
 * at a multiple of 16, and the family queries test a code against its family's base bits.
 */
namespace FG.Common.UGCNetworking
{
	public readonly struct UGCClientInjectedError
	{
		private const int _ErrorCodeFamilySize = 4;
		
		public enum ClientInjectedErrorCode
		{
			Unspecified, //0

			/// <summary>
			/// Each family base is n * 4 * 4, which is n * 16.
			/// </summary>
			CheckForNewVersionBase = 1 * _ErrorCodeFamilySize * 4,
			CheckForNewVersionFailed = CheckForNewVersionBase,//16
			CheckForNewVersionGetLevelsFailed,//17
			CheckForNewVersionMissingLevel,//18

			UpdateDraftBase = 2 * _ErrorCodeFamilySize * 4,	//32
			UpdateDraftFailed = UpdateDraftBase,	//32
			UpdateDraftCouldNotParseJSON, //33
			UpdateDraftCouldNoShareCode, //34
			UpdateDraftNoName,  //35
			UpdateDraftNoJSON, //36
			UpdateDraftFreshLevel, //37

			UploadInitialDraftBase = 3 * _ErrorCodeFamilySize * 4,	//48
			UploadInitialDraftFailed = UploadInitialDraftBase,	//48
			UploadInitialDraftHasShareCode,			//49
			UploadInitialDraftCouldNotParseJSON,	//50

			PublishDraftBase = 4 * _ErrorCodeFamilySize * 4,	//64
			PublishDraftCouldNotPublish = PublishDraftBase,		//64
		}

		public readonly ClientInjectedErrorCode? errorCode;

		public UGCClientInjectedError(ClientInjectedErrorCode clientInjectedErrorCode)
		{
			errorCode = clientInjectedErrorCode;
		}

		/// <summary>
		/// Tests the code with a bitwise AND against the base. For example, 33 &amp; 32 == 32, so
		/// UpdateDraftFailure is true, while 33 &amp; 16 == 0, so CheckForNewVersionFailure is
		/// false. With no code, the result is false.
		/// </summary>
		private bool ErrorCodeIsFamily(int family)
		{
			return	errorCode.HasValue &&
					(((int)errorCode.Value & family) == family);
		}

		public bool CheckForNewVersionFailure => ErrorCodeIsFamily((int)ClientInjectedErrorCode.CheckForNewVersionBase);
		public bool UpdateDraftFailure => ErrorCodeIsFamily((int)ClientInjectedErrorCode.UpdateDraftBase);
		public bool UploadInitialDraftFailure => ErrorCodeIsFamily((int)ClientInjectedErrorCode.UploadInitialDraftBase);

		public override string ToString()
		{
			return errorCode.HasValue ? errorCode.Value.ToString() : "No Error";
		}
	}
}
