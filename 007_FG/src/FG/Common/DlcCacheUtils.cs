/*
 * Caches downloaded DLC images on disk as raw texture data, and keeps an in-memory map, mirrored
 * to a binary map file, from each item's cache path to its hashed file name and creation time.
 * Init loads the map and reconciles it with the .dlc files on disk, and it must run before the
 * other calls because the map starts empty. SaveDlcItemToCache shrinks the texture, writes a
 * 16-byte header plus pixel data and records the entry. LoadDlcItemFromCache rebuilds a texture
 * from that file, and PurgeDlcItemCache deletes stale or invalid entries. Map serialization,
 * saving and loading all share one static scratch buffer, so these calls must not overlap.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Text;
using FG.Common.CMS;
using FG.Common.Definition;
using FG.Common.Utils;
using MIVAREX.Utility;
using UnityEngine;
using UnityEngine.Profiling;

namespace FG.Common
{
	public static class DlcCacheUtils
	{
		/// <summary>
		/// Seven days in seconds; entries older than this are purged unless their hashed name comes
		/// from the ids passed to the purge.
		/// </summary>
		private const long PURGE_TTL_SECONDS = 604800;
		/// <summary>
		/// A texture narrower or shorter than this many pixels skips resizing entirely.
		/// </summary>
		private const int MIN_TEXTURE_DIMENSIONS = 4;
		/// <summary>
		/// Upper bounds for OptimiseDlcTexture, which scales the texture down uniformly to fit
		/// inside both.
		/// </summary>
		private const int MAX_WIDTH = 3840;
		private const int MAX_HEIGHT = 2160;
		/// <summary>
		/// Size of the shared scratch buffer (10 MiB); a saved image's raw data plus its 16-byte
		/// header must fit in it.
		/// </summary>
		private const int MAX_FILE_SIZE = 10485760;
		/// <summary>
		/// Player-prefs keys read as ints; only the value 1 turns the matching option on.
		/// </summary>
		private const string kShouldDisableDlcKey = "DLC_DISABLED";
		private const string kAllowDlcImagesOver2MBKey = "ALLOW_DLC_IMAGES_OVER_2MB";

		private static string CachePath => PersistentDataPath.Location + "/DlcItems";
		/// <summary>
		/// The map file sits in the same folder as the .dlc files, but its extension keeps it out
		/// of the *.dlc scan in Init.
		/// </summary>
		private static string FileMapPath => CachePath + "/files.map";

		public static void Init()
		{
			// Replaces the in-memory map with the file's contents, so entries added before Init
			// are discarded.
			ReadFileMapFromDisk();

			bool fileMapDirty = false;

			// find any "orphaned" items
			string[] filesInDirectory = Array.Empty<string>();
			if (FileIO.DirectoryExists(FileIO.StorageType.PERSISTENT_DATA, CachePath))
			{
				filesInDirectory = FileIO.GetFiles(FileIO.StorageType.PERSISTENT_DATA, CachePath, searchPattern: "*.dlc");
			}

			foreach (string fileName in filesInDirectory)
			{
				// A file counts as orphaned when its name isn't an integer or when no map entry
				// carries that hash.
				bool isOrphaned = true;
				int fileHash = 0;
				if (int.TryParse(Path.GetFileNameWithoutExtension(fileName), out fileHash))
				{
					foreach (var item in _fileMap)
					{
						if (item.Value.Hash == fileHash)
						{
							isOrphaned = false;
							break;
						}
					}
				}

				if (isOrphaned)
				{
					// Orphans get creation time 0, which PurgeDlcItemCache treats as invalid, so
					// the next purge deletes them.
					_fileMap[fileName] = new DlcMapEntry(fileHash, 0);
					fileMapDirty = true;
				}
			}

			// find any file map entries that aren't on disk
			List<string> pathsToRemove = new List<string>();

			// Rebuilds each entry's file path from its hash. Entries whose file is gone are
			// removed only after the loop, because removing from a Dictionary while enumerating it
			// throws.
			foreach (var item in _fileMap)
			{
				string imagePath = string.Format("{0}/{1}{2}", CachePath, item.Value.Hash, ".dlc");
				if (!FileIO.FileExists(FileIO.StorageType.PERSISTENT_DATA, imagePath))
				{
					pathsToRemove.Add(item.Key);
					fileMapDirty = true;
				}
			}

			foreach (var path in pathsToRemove)
			{
				_fileMap.Remove(path);
			}

			// The map file is rewritten only when reconciliation changed something.
			if (fileMapDirty)
			{
				WriteFileMapToDisk();
			}
		}

		private static void ReadFileMapFromDisk()
		{
			_fileMap.Clear();

			if (!FileIO.FileExists(FileIO.StorageType.PERSISTENT_DATA, FileMapPath))
			{
				return;
			}

			byte[] buffer = null;
			int bytesRead = FileIO.ReadAllBytes(FileIO.StorageType.PERSISTENT_DATA, FileMapPath, ref buffer);

			if (bytesRead > 0)
			{
				using (var reader = new BinaryReader(new MemoryStream(buffer)))
				{
					try
					{
						// Each record is a length-prefixed string key, an Int32 hash and an Int64
						// creation time, read until the stream ends. A truncated last record
						// raises EndOfStreamException, which is swallowed, so the records read
						// before it are kept.
						while (reader.BaseStream.Position < reader.BaseStream.Length)
						{
							string path = reader.ReadString();
							int hash = reader.ReadInt32();
							long time = reader.ReadInt64();
							_fileMap[path] = new DlcMapEntry(hash, time);
						}
					}
					catch (EndOfStreamException)
					{}
				}
			}
		}

		/// <summary>
		/// Serializes every entry into the shared buffer in the layout ReadFileMapFromDisk reads,
		/// then writes only the bytes used. An empty map writes nothing and deletes the map file
		/// instead.
		/// </summary>
		public static void WriteFileMapToDisk()
		{
			long totalBytesWritten = 0;
			if (_fileMap.Count > 0)
			{
				// write entire file map to byte[] in memory
				using (var writer = new BinaryWriter(new MemoryStream(_rawDataBuffer, true), Encoding.Default, true))
				{
					foreach (var item in _fileMap)
					{
						writer.Write(item.Key);
						writer.Write(item.Value.Hash);
						writer.Write(item.Value.CreationTime);
					}

					totalBytesWritten = writer.BaseStream.Position;
				}
			}

			if (totalBytesWritten > 0)
			{
				try
				{
					FileIO.WriteBytes(FileIO.StorageType.PERSISTENT_DATA, FileMapPath, _rawDataBuffer, totalBytesWritten);
				}
				catch (Exception e)
				{
					// If the message can be sanitized, a new exception with the sanitized text
					// wraps the original; otherwise the original is rethrown unchanged.
					if (PiiObfuscator.Instance.TryObfuscateString(e.Message, out var sanitizedMessage))
					{
						throw new Exception(sanitizedMessage, e);
					}
					throw;
				}
			}
			else
			{
				DeleteFile(FileMapPath);
			}
		}

		/// <summary>
		/// Looks up the unhashed cache path, which is the key SaveDlcItemToCache stores. It checks
		/// only the map, not whether the file exists.
		/// </summary>
		public static bool HasDlcItemInCache(DlcImagesSchema dlcImage)
		{
			var imagePath = GetDlcItemCachePath(dlcImage, false);
			return _fileMap.ContainsKey(imagePath);
		}

		/// <summary>
		/// Resizes the caller's texture in place, serializes it and records a map entry, but it
		/// doesn't write the map file; callers persist the map with WriteFileMapToDisk. Exceptions
		/// are logged and swallowed, and one thrown before the write leaves the map unchanged.
		/// </summary>
		public static void SaveDlcItemToCache(DlcImagesSchema dlcImage, Texture2D texture)
		{
			if (IsDlcDisabled())
			{
				return;
			}

			if (texture == null)
			{
				GDbg.DebugLogWarning("[Dlc] Failed to save '" + dlcImage.Id + "' as the texture was null");
				return;
			}

			// The name is set before resizing, so it carries the incoming width and height, not
			// the saved ones.
			texture.name = $"dlc-image_{dlcImage.Id}_{texture.format}_{texture.width}x{texture.height}";

			var assetPath = CachePath;
			try
			{
				Profiler.BeginSample("DLC - Save");

				if (!FileIO.DirectoryExists(FileIO.StorageType.PERSISTENT_DATA, assetPath))
				{
					FileIO.CreateDirectory(FileIO.StorageType.PERSISTENT_DATA, assetPath);
				}

				// optimise dlc texture, to reduce the number of OOMs
				OptimiseDlcTexture(texture);

				assetPath = GetDlcItemCachePath(dlcImage, false);

				// Header layout: bytes 0-3 width, 4-7 height, 8-11 TextureFormat as int, 12-15 raw
				// data length, all in BitConverter's machine byte order. LoadDlcItemFromCache
				// reads the same offsets.
				BitConverter.GetBytes(texture.width).CopyTo(_rawDataBuffer, 0);
				BitConverter.GetBytes(texture.height).CopyTo(_rawDataBuffer, 4);
				BitConverter.GetBytes((int)texture.format).CopyTo(_rawDataBuffer, 8);

				byte[] imageData = texture.GetRawTextureData();
				BitConverter.GetBytes(imageData.Length).CopyTo(_rawDataBuffer, 12);

				// Raw data longer than the buffer minus 16 bytes makes Array.Copy throw; the catch
				// logs it and nothing is written.
				Array.Copy(imageData, 0, _rawDataBuffer, 16, imageData.Length);

				// we don't want the dlc items to be predictable so we hash the filename
				var imageFilePath = GetDlcItemCachePath(dlcImage, true);
				// Only the header plus the data is written, not the whole 10 MiB buffer.
				var success = FileIO.WriteBytes(FileIO.StorageType.PERSISTENT_DATA, imageFilePath, _rawDataBuffer, imageData.Length + 16);

				if (success)
				{
					int hash = 0;
					long time = 0;
					// The hashed file name is an int's ToString, so parsing recovers the hash. If
					// parsing failed, hash and time would stay 0 and the next purge would remove
					// the entry.
					if (int.TryParse(System.IO.Path.GetFileNameWithoutExtension(imageFilePath), out hash))
					{
						time = DateTimeOffset.UtcNow.ToUnixTimeSeconds();
					}

					// Keyed by the unhashed path so that HasDlcItemInCache can find it, while the
					// value locates the hashed file on disk.
					_fileMap[assetPath] = new DlcMapEntry(hash, time);
				}

				LogCacheSize(dlcImage.DlcItem.Path, texture.GetRawTextureData().Length);
			}
			catch (Exception ex)
			{
				GDbg.DebugLogWarning(string.Format("[Dlc] Failed to save '{0}' to '{1}'.\n{2}", dlcImage.Id, assetPath, ex));
			}
			finally
			{
				Profiler.EndSample();
			}
		}
		
		/// <summary>
		/// Calls onCompleted synchronously with the loaded texture, or with Texture2D.whiteTexture
		/// when DLC is disabled, when the file is missing or empty, or when loading throws.
		/// </summary>
		public static void LoadDlcItemFromCache(DlcImagesSchema dlcImage, Definition.Dlc.OnImagePrefetchedCallback onCompleted)
		{
			if (IsDlcDisabled())
			{
				onCompleted?.Invoke(Texture2D.whiteTexture);
				return;
			}

			Texture2D texture2D = null;
			var imageFilePath = GetDlcItemCachePath(dlcImage, true);
			try
			{
				Profiler.BeginSample("DLC - Load");

				// load image data from disk
				var totalBytesRead = FileIO.ReadAllBytes(FileIO.StorageType.PERSISTENT_DATA, imageFilePath, ref _rawDataBuffer);
				if (totalBytesRead > 0)
				{
					// first 16 bytes is the header information
					var imageWidth = BitConverter.ToInt32(_rawDataBuffer, 0);
					var imageHeight = BitConverter.ToInt32(_rawDataBuffer, 4);
					var imageFormat = (TextureFormat)BitConverter.ToInt32(_rawDataBuffer, 8);
					var imageDataLength = BitConverter.ToInt32(_rawDataBuffer, 12);

					// create new texture image with data read from disk
					// we don't need mipmaps
					texture2D = new Texture2D(imageWidth, imageHeight, imageFormat, false);
					texture2D.name = $"dlc-image_{dlcImage.Id}_{imageFormat}_{imageWidth}x{imageHeight}";

					unsafe
					{
						// copy the actual image data to a new byte[], starting at the 16 byte offset for header information
						fixed (byte* imageData = &_rawDataBuffer[16])
						{
							// The pointer is to the data after the 16-byte header, and the length
							// is the one stored there; fixed pins the buffer so the pointer stays
							// valid during the copy.
							var bufferPtr = new IntPtr(imageData);
							texture2D.LoadRawTextureData(bufferPtr, imageDataLength);
						}

						// assign image data to texture, we cannot make this texture non-readable or it'll throw an error
						texture2D.Apply(updateMipmaps: false, makeNoLongerReadable: false);
					}
				}
			}
			catch (Exception e)
			{
				GDbg.DebugLogWarning(string.Format("[Dlc] Failed to load '{0}'from '{1}'.\n{2}", dlcImage.Id, imageFilePath, e));
				// Drops a texture created before the failure, so the callback gets the white
				// fallback and not a partial texture.
				texture2D = null;
			}
			finally
			{
				Profiler.EndSample();
			}

			onCompleted?.Invoke(texture2D ?? Texture2D.whiteTexture);
		}

		/// <summary>
		/// Deletes the file and the map entry for every record whose hash or creation time is 0,
		/// and for every record older than PURGE_TTL_SECONDS whose hashed name isn't produced from
		/// ids. Records named by ids survive regardless of age. Null or empty ids, and ids missing
		/// from dlcImagesData, are skipped. The map file is rewritten only if something was
		/// removed.
		/// </summary>
		public static void PurgeDlcItemCache(List<string> ids, DlcImagesData dlcImagesData)
		{
			if (IsDlcDisabled())
			{
				return;
			}

			if (!FileIO.DirectoryExists(FileIO.StorageType.PERSISTENT_DATA, CachePath))
			{
				return;
			}

			Profiler.BeginSample("DLC - Purge");

			List<string> cacheableFileNames = new List<string>(ids.Count);
			foreach (string id in ids)
			{
				if (id.IsNullOrEmpty())
				{
					continue;
				}

				if(dlcImagesData.TryGetValue(id, out DlcImagesSchema dlcImage))
				{
					cacheableFileNames.Add(GetDlcItemFilename(dlcImage, true));
				}
			}

			// iterate through the map, seeing if any files need deleting
			var utcNow = DateTimeOffset.UtcNow.ToUnixTimeSeconds();
			List<string> itemsToRemove = new List<string>();
			foreach (var item in _fileMap)
			{
				// Example: a record created at 1,000,000 with now at 1,700,000 is 700,000 seconds
				// old, which is over 604,800, so it is removed unless its hashed name is in the
				// list.
				bool notInPurgeList = !cacheableFileNames.Contains(string.Format("{0}{1}", item.Value.Hash, ".dlc"));
				bool ttlExpired = (utcNow - item.Value.CreationTime) > PURGE_TTL_SECONDS;
				bool hasNoHash = item.Value.Hash == 0;
				bool hasNoTime = item.Value.CreationTime == 0;
				bool invalidRecord = hasNoHash || hasNoTime;

				// if not in cacheableFileNames, AND ttl has expired)
				if (notInPurgeList)
				{
					invalidRecord |= ttlExpired;
				}

				if (invalidRecord)
				{
					// if we can find hash, construct path from that
					if (item.Value.Hash != 0)
					{
						// A record with a hash has its path rebuilt from that hash; with hash 0
						// the map key itself is used as the path.
						var filePath = string.Format("{0}/{1}{2}", CachePath, item.Value.Hash, ".dlc");
						DeleteFile(filePath);
					}
					else
					{
						// else, try to delete with filename
						DeleteFile(item.Key);
					}

					itemsToRemove.Add(item.Key);
				}
			}

			// remove deleted entries from file map
			foreach (var entry in itemsToRemove)
			{
				_fileMap.Remove(entry);
			}

			// write file map to disk
			if (itemsToRemove.Count > 0)
			{
				WriteFileMapToDisk();
			}

			Profiler.EndSample();
		}

		/// <summary>
		/// Builds "&lt;Id&gt;_&lt;Version&gt;.dlc"; with hashing, the GetHashCode of the Id_Version
		/// string replaces that stem, so id "a" with version 2 gives "a_2.dlc" or "&lt;hash of
		/// a_2&gt;.dlc". A load finds a saved file only while GetHashCode returns the same value it
		/// did at save time.
		/// </summary>
		private static string GetDlcItemFilename(DlcImagesSchema dlcImage, bool useHashedFilename)
		{
			var filename = dlcImage.Id + "_" + dlcImage.DlcItem.Version;
			// we need to add hashing to the filenames (since it's in memory)
			// so that users cannot crawl all dlc files that have been cached to their disk by simply reading this location
			// NOTE: hash is hashcode, not secure, we're simply trying to obfuscate these paths without adding bloat
			if (useHashedFilename)
			{
				filename = filename.GetHashCode().ToString();
			}

			return filename + ".dlc";
		}

		private static string GetDlcItemCachePath(DlcImagesSchema dlcImage, bool useHashedFilename)
		{
			return CachePath + "/" + GetDlcItemFilename(dlcImage, useHashedFilename);
		}

		public static bool IsDlcDisabled()
		{
			// Any stored value other than 1, including the default 0 when the key is absent,
			// leaves DLC enabled.
			return PlayerPrefsWrapper.GetInt(kShouldDisableDlcKey, 0) == 1;
		}

		public static bool AllowImagesOver2MB()
		{
			return PlayerPrefsWrapper.GetInt(kAllowDlcImagesOver2MBKey, 0) == 1;
		}

		/// <summary>
		/// Scales the texture in place, never upward, to fit within MAX_WIDTH by MAX_HEIGHT with
		/// its aspect ratio kept, then snaps each side to the nearest multiple of four. Example:
		/// 5000x3000 gives factor min(3840/5000, 2160/3000) = 0.72 and becomes 3600x2160, while
		/// 1001x500 keeps factor 1 but snaps to 1000x500, so it is still resampled.
		/// </summary>
		private static void OptimiseDlcTexture(Texture2D texture)
		{
			// dlc texture resize logic
			{
				if (texture.width < MIN_TEXTURE_DIMENSIONS || texture.height < MIN_TEXTURE_DIMENSIONS)
				{
					return;
				}

				// NOTE: hard limit change this when we change the qualities!
				int maxWidth = Math.Min(MAX_WIDTH, texture.width);
				int maxHeight = Math.Min(MAX_HEIGHT, texture.height);

				decimal scaleFactor = Math.Min((decimal)maxWidth / texture.width, (decimal)maxHeight / texture.height);
				int newWidth = (int) Math.Round(texture.width * scaleFactor);
				newWidth = ClosestMultipleOfFour(newWidth);
				int newHeight = (int) Math.Round(texture.height * scaleFactor);
				newHeight = ClosestMultipleOfFour(newHeight);

				var textureScaled = texture.width != newWidth || texture.height != newHeight;
				if (textureScaled)
				{
					// The source is blitted into a temporary render texture of the new size. That
					// texture is made active so ReadPixels copies from it into the resized
					// texture, and afterwards the previous target is restored and the temporary is
					// released.
					var renderTexture = RenderTexture.GetTemporary(newWidth, newHeight);
					var oldRT = RenderTexture.active;
					RenderTexture.active = renderTexture;
					Graphics.Blit(texture, renderTexture);
					texture.Resize(newWidth, newHeight, texture.format, false);
					texture.ReadPixels(new Rect(0, 0, newWidth, newHeight), 0, 0);
					RenderTexture.active = oldRT;
					RenderTexture.ReleaseTemporary(renderTexture);
				}

				if (textureScaled)
				{
					// Uploads the read-back pixels without mipmaps and keeps the texture readable,
					// which the later GetRawTextureData call in the save needs.
					texture.Apply(false, false);
				}
			}
		}

		/// <summary>
		/// Rounds to the nearest multiple of four, with ties going down: 1001 becomes 1000, 1003
		/// becomes 1004 and 1002 becomes 1000.
		/// </summary>
		private static int ClosestMultipleOfFour(int input)
		{
			int closestBelow = input - input % 4;
			int closestAbove = closestBelow + 4;

			int differenceBelow = input - closestBelow;
			int differenceAbove = closestAbove - input;

			if (differenceAbove < differenceBelow)
			{
				return closestAbove;
			}
			else
			{
				return closestBelow;
			}
		}

		private static void DeleteFile(string filePath)
		{
			// Checks existence first, so a missing file is a no-op.
			if (FileIO.FileExists(FileIO.StorageType.PERSISTENT_DATA, filePath))
			{
				FileIO.DeleteFile(FileIO.StorageType.PERSISTENT_DATA, filePath);
			}
		}

		private static void LogCacheSize(string path, int inMemSize)
		{
		}

		/// <summary>
		/// Map value: Hash is the int from the hashed file name and CreationTime is Unix seconds at
		/// save; 0 in either marks the record invalid for purging.
		/// </summary>
		public struct DlcMapEntry
		{
			public int Hash { get; }
			public long CreationTime { get; }
			
			public DlcMapEntry(int hash, long creationTime)
			{
				Hash = hash;
				CreationTime = creationTime;
			}
		}

		/// <summary>
		/// Shared scratch buffer for map serialization, saving and loading; each of these calls
		/// overwrites its contents.
		/// </summary>
		private static byte[] _rawDataBuffer = new byte[MAX_FILE_SIZE];
		/// <summary>
		/// Keys are unhashed cache paths from saves, or file names of orphaned files found on disk
		/// by Init.
		/// </summary>
		private static Dictionary<string, DlcMapEntry> _fileMap = new Dictionary<string, DlcMapEntry>();
	}
}
