/*
 * Converts level JSON to UGCLevelDataSchema objects and back with Newtonsoft.Json. Deserializing
 * parses the text into a JObject, reads the required "Version" key, and runs the legacy-to-V1
 * upgrade in place on that JObject when the version number is below 2. It then binds the JObject
 * to the schema, and for those old versions recomputes HashCode. The strict variant repeats the
 * binding against the already-upgraded JObject with missing-member errors turned on.
 */
using Exceptions = FG.Common.LevelEditor.Serialization.Exceptions;
using static LevelIO;
using MIVAREX.Utility;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using static FG.Common.LevelEditor.Serialization.Versioning.UGCLegacySchemasToV1Upgrade;

namespace FG.Common.LevelEditor.Serialization {
	public static class UGCJsonSerializer {

		/// <summary>
		/// Because null values are omitted, CalculateHash can keep a field out of the hashed text
		/// just by setting it to null before serializing.
		/// </summary>
		private static readonly JsonSerializerSettings _serializerSettings = new JsonSerializerSettings() {
			ReferenceLoopHandling = ReferenceLoopHandling.Ignore,
			NullValueHandling = NullValueHandling.Ignore
		};

		/// <summary>
		/// MissingMemberHandling.Error makes deserialization throw when the JSON holds a property
		/// that has no matching member on the target type.
		/// </summary>
		private static readonly JsonSerializerSettings _serializerSettingsThrowIfMissingFields = new JsonSerializerSettings() {
			ReferenceLoopHandling = ReferenceLoopHandling.Ignore,
			NullValueHandling = NullValueHandling.Ignore,
			MissingMemberHandling = MissingMemberHandling.Error
		};

		public static string SerializeObject(object value, bool indented = false) {
			return JsonConvert.SerializeObject(value, indented ? Formatting.Indented : Formatting.None, _serializerSettings);
		}

		/// <returns>Converted object</returns>
		public static UGCLevelDataSchema DeserializeLevelData(string json) {
			ConvertAndPerformLevelDataUpgradeIfRequired(JObject.Parse(json), out UGCLevelDataSchema schema);
			return schema;
		}

		/// <returns>Converted object</returns>
		internal static UGCLevelDataSchema DeserializeLevelDataAndThrowIfMissingFields(string json) {
			JObject obj = JObject.Parse(json);
			ConvertAndPerformLevelDataUpgradeIfRequired(obj, out UGCLevelDataSchema upgradedSchema);
			// This re-reads the JObject that the upgrade already mutated, so legacy key renames do
			// not trip the strict check; only properties still unknown after the upgrade throw.
			UGCLevelDataSchema strictSchema = JsonConvert.DeserializeObject<UGCLevelDataSchema>(obj.ToString(), _serializerSettingsThrowIfMissingFields);
			// The hash recomputed for old versions was set only on the converted object, not
			// written into the JObject, so it is copied across here.
			strictSchema.HashCode = upgradedSchema.HashCode;
			return strictSchema;
		}

		/// <returns>True if an upgrade had to be performed to convert.</returns>
		private static bool ConvertAndPerformLevelDataUpgradeIfRequired(JObject obj, out UGCLevelDataSchema schema) {
			int currentVersion = -1;
			int initialVersion = -1;

			// A missing or unmapped Version is fatal rather than defaulted, so no upgrade runs on
			// data of unknown shape.
			if (obj.ContainsKey("Version")) {
				string versionKey = obj["Version"].Value<string>();
				if (EnumHelpers.TryGetEnumFromString(versionKey, out Version versionType)) {
					currentVersion = (int)versionType;
					initialVersion = currentVersion;
				} else {
					throw new Exceptions.UGCJsonDataUpgradeException("VersionKey is not valid.");
				}
			} else {
				throw new Exceptions.UGCJsonDataUpgradeException("VersionKey for level was not found.");
			}

			if (currentVersion < 2) {
				currentVersion = (int)UpgradeUGCLevelData_LegacyToV1(obj, (Version)currentVersion);
			}

			schema = obj.ToObject<UGCLevelDataSchema>();

			PostConvertAndPerformLevelDataUpgrade(schema, initialVersion);

			// True when the upgrade returned a version different from the one read.
			return initialVersion != currentVersion;
		}

		private static void PostConvertAndPerformLevelDataUpgrade(UGCLevelDataSchema schema, int initialSchemaVersion) {
			if (initialSchemaVersion < 2) {
				schema.HashCode = CalculateHash(schema);
			}
		}
	}
}
