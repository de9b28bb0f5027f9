/*
 * Rewrites a legacy level JObject in place into the V1 shape before it is bound to
 * UGCLevelDataSchema. The level pass drops or fixes top-level keys and maps theme and game-mode
 * values to IDs through the two lookup tables. It then hands each object in Floors, Separate
 * Triggers, Other Objects and Fillets to the object pass. The object pass turns byte-array GUIDs
 * into Guid values and quaternion rotations into Euler angles, renames or retypes several
 * parameters, and recurses into nested collections. CalculateHash produces the hash that
 * UGCJsonSerializer stores for upgraded levels.
 */
using Exceptions = FG.Common.LevelEditor.Serialization.Exceptions;
using System.Collections.Generic;
using System.Linq;
using static LevelIO;
using MIVAREX.Utility;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace FG.Common.LevelEditor.Serialization.Versioning {
	public static class UGCLegacySchemasToV1Upgrade {

		/// <summary>
		/// Accepts legacy theme names, numeric theme indices written as strings, and V1 IDs.
		/// Lookups are case-sensitive, and an unmatched value makes the upgrade throw.
		/// </summary>
		public static readonly Dictionary<string, string> ThemeTypeToID = new Dictionary<string, string>() {
			{"Dev", "THEME_DEV"},
			{"Staging", "THEME_STAGING"},
			{"Vanilla", "THEME_VANILLA"},
			{"Medieval", "THEME_MEDIEVAL"},
			{"Winter", "THEME_WINTER"},
			{"Future", "THEME_FUTURE"},
			{"Retro", "THEME_RETRO"},

			// Level Version V0 theme index (From Level_EditorData)
			{"1", "THEME_DEV"},
			{"2", "THEME_STAGING"},
			{"3", "THEME_VANILLA"},
			{"4", "THEME_MEDIEVAL"},
			{"5", "THEME_WINTER"},
			{"6", "THEME_FUTURE"},
			{"7", "THEME_RETRO"},
			
			// Level Version V1 referring to themes by their ID.
			{"THEME_VANILLA", "THEME_VANILLA"},
			{"THEME_MEDIEVAL", "THEME_MEDIEVAL"},
			{"THEME_WINTER", "THEME_WINTER"},
			{"THEME_FUTURE", "THEME_FUTURE"},
			{"THEME_RETRO", "THEME_RETRO"},
		};
		
		/// <summary>
		/// Plays the same role for game modes, accepting legacy names, V1 IDs and the string "0".
		/// </summary>
		public static readonly Dictionary<string, string> GameModeTypeToID = new Dictionary<string, string>() {
			{"Gauntlet", "GAMEMODE_GAUNTLET"},
			{"Survival", "GAMEMODE_SURVIVAL"},
			{"Slime", "GAMEMODE_SLIMECLIMB"},
			
			{"GAMEMODE_GAUNTLET", "GAMEMODE_GAUNTLET"},
			{"GAMEMODE_SURVIVAL", "GAMEMODE_SURVIVAL"},
			{"GAMEMODE_SLIMECLIMB", "GAMEMODE_SLIMECLIMB"},
			{"0", "GAMEMODE_GAUNTLET"},
		};

		/// <returns>Returns the new upgraded Version.</returns>
		public static Version UpgradeUGCLevelData_LegacyToV1(JObject obj, Version currentVersion) {
			// Return if no upgrade required
			if ((int)currentVersion >= 2) {
				// Guards direct callers; UGCJsonSerializer only calls this below version 2.
				return currentVersion;
			}

			GDbg.DebugLog($"[{nameof(UGCJsonSerializer)}] Upgrading {currentVersion} to {Version.V1}.");

			if (obj.ContainsKey("Map Size")) {
				obj.Remove("Map Size");
			}

			// Some files stored the key's own name as its value; it is replaced with the string
			// "true".
			if (obj.ContainsKey("Level Published")
			&& obj["Level Published"].ToString() == "Level Published") {
				// Patch fix for incorrect publish value
				obj["Level Published"] = "true";
			}
			
			// Convert from Theme representation to ID representation
			if (obj.ContainsKey("Level Theme")) {
				string themeKey = obj["Level Theme"].Value<string>();
				if (ThemeTypeToID.TryGetValue(themeKey, out string id)) {
					// The ID key is written before the old key is removed. For example, "4",
					// "Medieval" and "THEME_MEDIEVAL" all end up as Level Theme ID
					// "THEME_MEDIEVAL".
					obj["Level Theme ID"] = id;
					obj.Remove("Level Theme");
				} else {
					throw new Exceptions.UGCJsonDataUpgradeException($"Can not find ID for key {themeKey}");
				}
			}
			
			// Convert from Game Mode representation to ID representation
			if (obj.ContainsKey("Game Mode")) {
				string gameModeKey = obj["Game Mode"].Value<string>();
				if (GameModeTypeToID.TryGetValue(gameModeKey, out string id)) {
					obj["Game Mode ID"] = id;
					obj.Remove("Game Mode");
				} else {
					throw new Exceptions.UGCJsonDataUpgradeException($"Can not find ID for key {gameModeKey}");
				}
			}
			
			// Upgrade LevelObjects
			if (obj.ContainsKey("Floors")) {
				// Each element is cast to JObject, so a non-object element throws
				// InvalidCastException. An empty array simply loops zero times.
				foreach (JObject child in obj["Floors"]) {
					UpgradeUGCObjectData_LegacyToV1(child);
				}
			}
			
			if (obj.ContainsKey("Separate Triggers")) {
				foreach (JObject child in obj["Separate Triggers"]) {
					UpgradeUGCObjectData_LegacyToV1(child);
				}
			}

			if (obj.ContainsKey("Other Objects")) {
				foreach (JObject child in obj["Other Objects"]) {
					UpgradeUGCObjectData_LegacyToV1(child);
				}
			}

			// Possible fillets top level now
			if (obj.ContainsKey("Fillets") && obj["Fillets"].HasValues) {
				foreach (JObject child in obj["Fillets"]) {
					UpgradeUGCObjectData_LegacyToV1(child);
				}
			}
			
			// Always V1, whichever legacy version came in.
			return Version.V1;
		}

		private static void UpgradeUGCObjectData_LegacyToV1(JObject obj) {
			// Guids
			if (obj.ContainsKey("VariantGuid")
			&& obj["VariantGuid"].HasValues) {
				// Guid(byte[]) needs exactly 16 bytes and throws otherwise. After conversion the
				// value is a single Guid token with no child values, so HasValues is false and a
				// second pass leaves it alone.
				System.Guid guid = new System.Guid(obj["VariantGuid"].Values<byte>().ToArray());
				obj["VariantGuid"] = guid;
			}

			if (obj.ContainsKey("GUIDs") && obj["GUIDs"].HasValues) {
				System.Guid guid = new System.Guid(obj["GUIDs"].Values<byte>().ToArray());
				obj["GUIDs"] = guid;
			}

			if (obj.ContainsKey("Other Guid") && obj["Other Guid"].HasValues) {
				System.Guid guid = new System.Guid(obj["Other Guid"].Values<byte>().ToArray());
				obj["Other Guid"] = guid;
			}

			if (obj.ContainsKey("PillarA GUID") && obj["PillarA GUID"].HasValues) {
				System.Guid guid = new System.Guid(obj["PillarA GUID"].Values<byte>().ToArray());
				obj["PillarA GUID"] = guid;
			}

			if (obj.ContainsKey("PillarB GUID") && obj["PillarB GUID"].HasValues) {
				System.Guid guid = new System.Guid(obj["PillarB GUID"].Values<byte>().ToArray());
				obj["PillarB GUID"] = guid;
			}

			if (obj.ContainsKey("PlaceableAGuid") && obj["PlaceableAGuid"].HasValues) {
				System.Guid guid = new System.Guid(obj["PlaceableAGuid"].Values<byte>().ToArray());
				obj["PlaceableAGuid"] = guid;
			}

			if (obj.ContainsKey("PlaceableBGuid") && obj["PlaceableBGuid"].HasValues) {
				System.Guid guid = new System.Guid(obj["PlaceableBGuid"].Values<byte>().ToArray());
				obj["PlaceableBGuid"] = guid;
			}

			if (obj.ContainsKey("Rotation") && obj["Rotation"].HasValues) {
				float[] rotation = obj["Rotation"].Values<float>().ToArray();
				// Expects at least four floats in x, y, z, w order. Unity's eulerAngles are in
				// degrees, so the identity [0,0,0,1] becomes CurrentRotation [0,0,0].
				var quaternion = new UnityEngine.Quaternion(rotation[0], rotation[1], rotation[2], rotation[3]);
				obj["CurrentRotation"] = JToken.FromObject(new float[] { quaternion.eulerAngles.x, quaternion.eulerAngles.y, quaternion.eulerAngles.z });
				obj.Remove("Rotation");
			}

			// Moved from LobbyObjects to Props.Bumper
			if (obj.ContainsKey("RotationDirection")) {
				// An integer direction moves to BumperRotationDirection only if that key is not
				// already set; otherwise the integer stays. A string such as "True" is parsed to a
				// bool, and an unparsable string is logged and left as it is.
				if (obj["RotationDirection"].Type == JTokenType.Integer
				&& !obj.ContainsKey("BumperRotationDirection")){
				    obj["BumperRotationDirection"] = obj["RotationDirection"];
				    obj.Remove("RotationDirection");
				} else if (obj["RotationDirection"].Type ==  JTokenType.String) {
					if (bool.TryParse(obj["RotationDirection"].ToString(), out bool rotationDirection)) {
						obj["RotationDirection"] = rotationDirection;
					} else {
						GDbg.DebugLogError("[UGCLegacySchemasToV1Upgrade] RotationDirection is not a valid bool string value.");
					}
				}
			}

			// Renaming to camel-case
			if (obj.ContainsKey("RandomDirectionParam")) {
				obj["Random Direction"] = obj["RandomDirectionParam"];
				obj.Remove("RandomDirectionParam");
			}

			// Play with walls again
			if (obj.ContainsKey("Walls GUID") && obj["Walls GUID"].HasValues) {
				// Legacy walls were two parallel arrays: Walls holds IDs, and Walls GUID holds one
				// uint array per wall at the same index. Each pair becomes one object in
				// WallsObjs, which the WallsObjs recursion further down then upgrades. Walls must
				// be present and Walls GUID must have at least as many entries.
				JArray newWallsObjs = new JArray();
				JToken wallsGUID = obj["Walls GUID"];
				int[] walls = obj["Walls"].Values<int>().ToArray();
				for (int i = 0; i < walls.Length; i++) {
					UGCObjectDataSchema wallObj = new UGCObjectDataSchema() {
						ID = walls[i],
						GUID = new System.Guid(wallsGUID[i].Values<uint>().ToArray().ToGuidBytes())
					};
					newWallsObjs.Add(JObject.FromObject(wallObj));
				}
				obj["WallsObjs"] = newWallsObjs;
				obj.Remove("Walls");
				obj.Remove("Walls GUID");
			}

			// Ski Lift invert direction parameter
			// Parameter renamed, key changed.
			if (obj.ContainsKey("wle_param_66")) {
				// Value<bool> accepts a bool or a bool string and stores a real bool, so the
				// string check below only affects files that already used the InvertDirection key.
				obj["InvertDirection"] = obj["wle_param_66"].Value<bool>();
				obj.Remove("wle_param_66");
			}

			// Parameter moved from string to bool, so we convert again.
			if (obj.ContainsKey("InvertDirection") && obj["InvertDirection"].Type == JTokenType.String) {
				if (bool.TryParse(obj["InvertDirection"].Value<string>(), out bool invertDirection)) {
					obj["InvertDirection"] = invertDirection;
				} else {
					GDbg.DebugLogError("[UGCLegacySchemasToV1Upgrade] InvertDirection is not a valid bool string value.");
				}
			}

			// Upgrade any possible children recursively
			if (obj.ContainsKey("Children") && obj["Children"].HasValues) {
				// Children, Fillets, WallsObjs and Component Array hold plain objects and recurse
				// directly. Receivers and Triggers may hold bare GUID arrays, so they go through
				// ConvertGuidArrayToObjectArrayIfNeeded.
				foreach (JObject child in obj["Children"]) {
					UpgradeUGCObjectData_LegacyToV1(child);
				}
			}
			
			// Upgrade any possible triggers recursively
			if (obj.ContainsKey("Receivers") && obj["Receivers"].HasValues) {
				ConvertGuidArrayToObjectArrayIfNeeded(obj, "Receivers");
			}
			
			// Upgrade any possible fillets recursively
			if (obj.ContainsKey("Fillets") && obj["Fillets"].HasValues) {
				foreach (JObject child in obj["Fillets"]) {
					UpgradeUGCObjectData_LegacyToV1(child);
				}
			}
			
			// Upgrade any possible triggers recursively
			if (obj.ContainsKey("Triggers") && obj["Triggers"].HasValues) {
				ConvertGuidArrayToObjectArrayIfNeeded(obj, "Triggers");
			}

			// Upgrade any possible walls recursively
			if (obj.ContainsKey("WallsObjs") && obj["WallsObjs"].HasValues) {
				foreach (JObject child in obj["WallsObjs"]) {
					UpgradeUGCObjectData_LegacyToV1(child);
				}
			}
			
			// Collected from builders.
			if (obj.ContainsKey("Component Array") && obj["Component Array"].HasValues) {
				foreach (JObject child in obj["Component Array"]) {
					UpgradeUGCObjectData_LegacyToV1(child);
				}
			}

			// Snap lists run last, after the nested collections, and only touch this object's own
			// keys.
			TryUpgradeSnapTarget_LegacyToV1(obj, "SnappedWith");
			TryUpgradeSnapTarget_LegacyToV1(obj, "SnapExceptions");
		}

		private static void TryUpgradeSnapTarget_LegacyToV1(JObject obj, string key){
			// Upgrade any possible SnapTargets recursively
			if (obj.ContainsKey(key) && obj[key].HasValues) {
				// Upgrade from Guid representation to SnapTarget object representation
				var firstVal = obj[key].FirstOrDefault();

				if (firstVal == null) {
					return;
				}

				// The first element decides the format of the whole array. Strings are GUID text
				// to wrap as SnapTarget objects; anything else is treated as an object whose
				// SnapTarget field may still be a byte array.
				if (firstVal.Type == JTokenType.String) {
					ConvertGuidArrayToSnapTargetArrayIfNeeded(obj, key);
				} else {
					foreach (JObject child in obj[key]) {
						UpgradeSnapTarget_LegacyToV1(child);
					}
				}
			}
		}

		private static void ConvertGuidArrayToSnapTargetArrayIfNeeded(JObject parentObj, string parameterKey) {
			var snapTargets = new List<JObject>();
			foreach (var node in parentObj[parameterKey]) {
				// This cast throws if a later element is not a plain value, since only the first
				// element was checked.
				var jParamValue = (JValue)node;
				var guidStr = jParamValue.Value<string>();
				if (System.Guid.TryParse(guidStr, out var guid)) {
					var snapTarget = new UGCObjectDataSchema.SnapTarget {
						Guid = guid
					};
					snapTargets.Add(JObject.FromObject(snapTarget));
				} else {
					// The array is replaced only after the loop, so on this exception the original
					// entries stay in the JObject.
					throw new Exceptions.UGCJsonDataUpgradeException($"[UGCJsonSerializer] Failed to parse guid string: '{guidStr}'");
				}
			}
			parentObj[parameterKey] = JToken.FromObject(snapTargets);
		}

		private static void ConvertGuidArrayToObjectArrayIfNeeded(JObject parentObj, string parameterKey) {
			var objs = new List<JObject>();
			foreach (var node in parentObj[parameterKey]) {
				JObject objNode;
				// A bare uint array is a legacy GUID reference. Its values are truncated to bytes
				// and wrapped in a new object with only GUID set; existing objects are used as
				// they are.
				if (node is JArray jObj) {
					var guidBytes = jObj.Values<uint>().ToArray();
					// Convert the array guid representation to an UGCObjectDataSchema
					UGCObjectDataSchema trigger = new UGCObjectDataSchema {
						GUID = new System.Guid(guidBytes.ToGuidBytes()),
					};
					objNode = JObject.FromObject(trigger);
				} else {
					objNode = (JObject)node;
				}

				// Upgrade from legacy if required
				UpgradeUGCObjectData_LegacyToV1(objNode);
				objs.Add(objNode);
			}
			
			// Replaces the array with the collected objects, each of which went through the full
			// object pass, including its own nested collections.
			parentObj[parameterKey] = JToken.FromObject(objs);
		}

		private static void UpgradeSnapTarget_LegacyToV1(JObject obj) {
			if (obj.ContainsKey("SnapTarget") && obj["SnapTarget"].HasValues) {
				// A byte-array SnapTarget becomes a Guid; it must hold exactly 16 bytes.
				System.Guid guid = new System.Guid(obj["SnapTarget"].Values<byte>().ToArray());
				obj["SnapTarget"] = guid;
			}
		}

		public static string CalculateHash(UGCLevelDataSchema schema) {
			// The inset is counted before any field is cleared; see
			// UGCHashUtils.CalculateHashInset.
			int inset = UGCHashUtils.CalculateHashInset(schema);

			// Remove unused legacy fields
			byte[] buttonThumbnail = schema.ButtonThumbnail;
			// With these set to null the serializer omits them, so the thumbnail and any earlier
			// hash never feed into the new hash.
			schema.ButtonThumbnail = null;
			string hashCode = schema.HashCode;
			schema.HashCode = null;

			string serializedString = string.Empty;
			string resultHash;
			// The finally restores both fields even when serializing or hashing throws, so the
			// caller's schema is left as it was.
			try {
				serializedString = UGCJsonSerializer.SerializeObject(schema);
				resultHash = UGCHashUtils.GetHashFromString(serializedString, inset);
			} finally {
				// Add back
				schema.ButtonThumbnail = buttonThumbnail;
				schema.HashCode = hashCode;
			}

			return resultHash;
		}
	}
}
