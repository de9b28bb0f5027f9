/*
 * Builds the argument objects passed to UGC networking endpoints. The abstract base holds one
 * write-once ParameterValue slot for every field any endpoint uses, and each subclass constructor
 * fills just the slots its endpoint needs through InitialiseParam, then exposes them as read-only
 * properties. Reading a slot that was never filled throws NullReferenceException from GetValue,
 * and filling one twice throws InvalidOperationException. JsonProperty attributes set the names
 * Json.NET gives those properties, while the ResponseHandler is set separately after construction
 * and kept out of JSON.
 */
using System;
using System.Collections.Generic;
using System.Runtime.CompilerServices;
using JetBrains.Annotations;
using Newtonsoft.Json;
using UnityEngine.Assertions;

namespace FG.Common.UGCNetworking
{
	/// <summary>
	/// The base constructor fills the share code first, then this constructor fills the five draft
	/// slots.
	/// </summary>
	public class UpdateDraftParameters : ShareCodeParameter
	{
		public string LevelJSON => _levelJSON;
		public string LevelName => _levelName;
		public string LevelDescription => _levelDescription;
		public string LevelTags => _levelTags;

		public Dictionary<string, object> LevelConfig => _levelConfig;

		/// <summary>
		/// Argument order here is share code, JSON, name, description, which differs from
		/// UploadDraftParameters, where name and description come before the JSON.
		/// </summary>
		public UpdateDraftParameters(string shareCode, string levelJSON, string levelName, string levelDescription, string levelTags, Dictionary<string, object> levelConfig) : base(shareCode)
		{
			InitialiseParam(ref _levelJSON, levelJSON);
			InitialiseParam(ref _levelName, levelName);
			InitialiseParam(ref _levelDescription, levelDescription);
			InitialiseParam(ref _levelTags, levelTags);
			InitialiseParam(ref _levelConfig, levelConfig);
		}
	}

	public class UploadDraftParameters : UGCNEndpointParameters
	{
		public string LevelJSON => _levelJSON;
		public string LevelName => _levelName;
		public string LevelDescription => _levelDescription;
		public string LevelTags => _levelTags;

		public Dictionary<string, object> LevelConfig => _levelConfig;

		public UploadDraftParameters(string levelName, string levelDescription, string levelJSON, string levelTags, Dictionary<string, object> levelConfig)
		{
			InitialiseParam(ref _levelJSON, levelJSON);
			InitialiseParam(ref _levelName, levelName);
			InitialiseParam(ref _levelDescription, levelDescription);
			InitialiseParam(ref _levelTags, levelTags);
			InitialiseParam(ref _levelConfig, levelConfig);
		}
	}

	public class ValidateLevelParameters : UGCNEndpointParameters
	{
		/// <summary>
		/// The JSON names differ from the property names, so the body carries "title" and
		/// "description".
		/// </summary>
		[JsonProperty("title")]
		public string LevelName => _levelName;

		[JsonProperty("description")]
		public string LevelDescription => _levelDescription;

		[JsonProperty("language")]
		public string Language => _language;

		public ValidateLevelParameters(string levelName, string levelDescription, string language)
		{
			InitialiseParam(ref _levelName, levelName);
			InitialiseParam(ref _levelDescription, levelDescription);
			InitialiseParam(ref _language, language);
		}
	}
	
	public class UpdateLevelStateParameters : ShareCodeParameter
	{
		public LevelStateRequestEnum StateRequest => _stateRequest;
		public int Version => _version;
		/// <summary>
		/// A plain public field rather than a tracked slot, so it defaults to false and can still
		/// be changed after construction.
		/// </summary>
		public bool IsLevelComplete;

		public UpdateLevelStateParameters(string shareCode, LevelStateRequestEnum stateRequest, int version, bool isComplete = false) : base(shareCode)
		{
			InitialiseParam(ref _stateRequest, stateRequest);
			InitialiseParam(ref _version, version);
			IsLevelComplete = isComplete;
		}
	}

	public class UploadPreviewImageParameters : ShareCodeParameter
	{
		/// <summary>
		/// Stored as given, outside the slot system, so there is no unset check when it is read.
		/// </summary>
		public byte[] PreviewImage;

		public UploadPreviewImageParameters(string shareCode, byte[] previewImage) : base(shareCode)
		{
			PreviewImage = previewImage;
		}
	}

	public class DownloadLevelParameters : ShareCodeParameter
	{
		/// <summary>
		/// Checks Initialised before GetValue, so an omitted version reads as null instead of
		/// throwing: new DownloadLevelParameters("ABC") gives null, while passing 3 gives 3.
		/// </summary>
		public int? Version => _version.Initialised ? (int?)_version.GetValue() : null;

		public DownloadLevelParameters(string shareCode, int? version = null) : base(shareCode)
		{
			if (version.HasValue)
			{
				InitialiseParam(ref _version, version.Value);
			}
		}
	}

	public class ShareCodesParameter : UGCNEndpointParameters
	{
		[JsonProperty("share_codes")]
		public List<string> ShareCodes => _shareCodes;

		public ShareCodesParameter(List<string> shareCodes)
		{
			InitialiseParam(ref _shareCodes, shareCodes);
		}
	}

	public class AuthTokenParameters : ShareCodeParameter
	{
		public AuthTokenParameters(string shareCode) : base(shareCode)
		{

		}
	}
	
	public class URLParameter : UGCNEndpointParameters
	{
		/// <summary>
		/// Lets a plain string be passed wherever a URLParameter is expected; each conversion
		/// builds a new object.
		/// </summary>
		public static implicit operator URLParameter(string value) => new URLParameter(value);
		public string URL => _url;

		public URLParameter(string url)
		{
			InitialiseParam(ref _url, url);
		}
	}

	//Note: All shared parameters should be within this class
	public class ShareCodeParameter : UGCNEndpointParameters
	{
		/// <summary>
		/// Serialized as "share_code"; subclasses inherit this slot and property through their base
		/// constructor call.
		/// </summary>
		[JsonProperty("share_code")]
		public string ShareCode => _shareCode;

		public ShareCodeParameter(string shareCode)
		{
			InitialiseParam(ref _shareCode, shareCode);
		}
	}

	public class ReportViolationParameters : ShareCodeParameter
	{
		[JsonProperty("version")]
		public int Version => _version;
		[JsonProperty("language")]
		public string Language => _language;
		[JsonProperty("reason")]
		public string Reason => _reason;

		public enum EUGCModerationViolationCodes
		{
			InappropriateTitle,
			InappropriateDescription,
			InappropriateLevel,
			InappropriateCreatorName,
			InappropriateThumbnail
		}

		//This maps the 'EUGCModerationViolationCodes' to the 'ModerationReason' enum in 
		// - S2SServer\ArrowheadServices\UGCNetworkingService\EndPoints\Models\EndPointRequests\ReportViolationRequest.cs
		private Dictionary<EUGCModerationViolationCodes, string> ReportReasons = new Dictionary<EUGCModerationViolationCodes, string>()
		{
			{ EUGCModerationViolationCodes.InappropriateTitle, "level_title"},
			{ EUGCModerationViolationCodes.InappropriateDescription, "level_description"},
			{ EUGCModerationViolationCodes.InappropriateLevel, "level_geometry"},
			{ EUGCModerationViolationCodes.InappropriateThumbnail, "level_image"},
			{ EUGCModerationViolationCodes.InappropriateCreatorName, "author_name"},
		};

		public ReportViolationParameters(string shareCode, int version, string language, EUGCModerationViolationCodes violationCode) : base(shareCode)
		{
			// The lookup runs before the version, language and reason slots are filled, and throws
			// KeyNotFoundException for any value outside the five mapped codes, such as an
			// out-of-range integer cast to the enum.
			var reason = ReportReasons[violationCode];
			
			InitialiseParam(ref _version, version);
			InitialiseParam(ref _language, language);
			InitialiseParam(ref _reason, reason);
		}
	}

	public class RoundPoolParameter : UGCNEndpointParameters
	{
		public string RoundPoolId => _roundPoolId;
		public int Page => _page;
		public int PageSize => _pageSize;

		/// <summary>
		/// Page and page size are stored without any range check.
		/// </summary>
		public RoundPoolParameter(string roundPoolId, int page, int pageSize)
		{
			InitialiseParam(ref _roundPoolId, roundPoolId);
			InitialiseParam(ref _page, page);
			InitialiseParam(ref _pageSize, pageSize);
		}
	}

	public class RoundPoolsParameter : UGCNEndpointParameters
	{
		public List<string> RoundPoolIds => _roundPoolIds;

		public RoundPoolsParameter(List<string> roundPoolIds)
		{
			InitialiseParam(ref _roundPoolIds, roundPoolIds);
		}
	}

	/// <summary>
	/// Subclasses share one set of slots, so a new endpoint field needs a slot here plus a property
	/// in the subclass that reads it.
	/// </summary>
	public abstract class UGCNEndpointParameters
	{
		/// <summary>
		/// No constructor here sets this; callers assign it through ResponseHandler after building
		/// the parameters.
		/// </summary>
		[JsonIgnore] private ResponseHandler _responseHandler;

		/// <summary>
		/// A slot left untouched keeps the struct's default value, whose Initialised is false, and
		/// that is how unset is represented.
		/// </summary>
		protected ParameterValue<string> _levelName;
		protected ParameterValue<string> _levelDescription;
		protected ParameterValue<string> _language;
		protected ParameterValue<string> _levelJSON;
		protected ParameterValue<string> _levelTags;
		protected ParameterValue<Dictionary<string, object>> _levelConfig;
		protected ParameterValue<string> _shareCode;
		protected ParameterValue<string> _reason;
		protected ParameterValue<string> _url;
		protected ParameterValue<LevelStateRequestEnum> _stateRequest;
		protected ParameterValue<int> _version;
		protected ParameterValue<int> _violationCode;
		protected ParameterValue<bool> _hasEntitlement;
		protected ParameterValue<List<string>> _shareCodes;
		protected ParameterValue<string> _roundPoolId;
		protected ParameterValue<List<string>> _roundPoolIds;
		protected ParameterValue<int> _page;
		protected ParameterValue<int> _pageSize;

		[JsonIgnore]
		public ResponseHandler ResponseHandler
		{
			get => _responseHandler;
			set => _responseHandler = value;
		}

		/// <summary>
		/// The slot is passed by ref because it is a struct, so the new value lands in the field
		/// itself rather than in a copy.
		/// </summary>
		protected static void InitialiseParam<TParameterType>(ref ParameterValue<TParameterType> parameter, TParameterType value)
		{
			ParameterValue<TParameterType>.Initialise( ref parameter, value );
		}

		/// <summary>
		/// Because unset is tracked by a flag, a null value passed to Initialise still counts as
		/// set; the NotNull attribute is only an analysis annotation and checks nothing at run
		/// time.
		/// </summary>
		protected readonly struct ParameterValue<TParameterType>
		{
			private readonly bool _initialised;
			private readonly TParameterType _value;

			public static void Initialise(ref ParameterValue<TParameterType> parameter, TParameterType value)
			{
				// Enforces write-once: a second InitialiseParam on the same slot, for example
				// _version set twice in one constructor, throws here.
				if (parameter._initialised)
				{
					throw new InvalidOperationException("This parameter is already initialised");
				}

				// The fields are readonly, so the whole struct is replaced rather than modified.
				parameter = new ParameterValue<TParameterType>( value );
			}

			public bool Initialised => _initialised;

			/// <summary>
			/// This conversion is how properties such as LevelName return the bare value; it goes
			/// through GetValue, so an unset slot still throws, and the caller line and name
			/// reported are those of this operator, not of the property.
			/// </summary>
			public static implicit operator TParameterType(ParameterValue<TParameterType> pV) =>
				pV.GetValue();

			private ParameterValue([NotNull] TParameterType value)
			{
				_value = value;
				_initialised = true;
			}

			/// <summary>
			/// The compiler fills callerLine and callerName at each call site, and they are used
			/// only to build the error message.
			/// </summary>
			public TParameterType GetValue([CallerLineNumber] int callerLine = 0, [CallerMemberName] string callerName = "")
			{
				if ( !_initialised ) throw new NullReferenceException($"The parameter referenced at line {callerLine} does not have a value ({callerName}"); 
				
				return _value;
			}
		}
	}
}
