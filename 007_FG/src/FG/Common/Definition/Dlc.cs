/*
 * Loads, shares and frees DLC textures by id. GetTexture first looks in the in-memory reference
 * table, then in the disk cache, and otherwise queues the request. A coroutine started by Init
 * waits for MarkCatalogReady and then downloads queued images one at a time, saving each one to
 * the cache. Every loaded texture carries a reference count: callers raise it with GetTexture and
 * lower it with ReleaseTexture. A second coroutine destroys textures that have stayed at zero for
 * longer than the configured lifetime. Init must run before GetTexture, because lookups read the
 * image data it supplies.
 */
using System;
using System.Collections.Generic;
using Events;
using FG.Common.CMS;
using MIVAREX.Utility;
using UnityEngine;
using UnityEngine.Networking;
using Rennelor.Tools.Utils;

namespace FG.Common.Definition
{
	[CreateAssetMenu(menuName = "CMSSO/Dlc")]
	public class Dlc : ScriptableObject
	{
		/// <summary>
		/// Broadcast once from Init so listeners can pick up this instance.
		/// </summary>
		public struct DlcUpdatedEvent : IEvent
		{
			public Dlc Dlc { get; set; }
		}

		/// <summary>
		/// Tracks one loaded texture. RefCount is the number of current users, and LastTimeUsed
		/// (the unscaled time of the last count change) is what the cleanup coroutine measures idle
		/// lifetime from.
		/// </summary>
		public class DlcImageReference
		{
			public Texture2D Texture { get; set; } = null;
			public int RefCount { get; private set; } = 0;
			public float LastTimeUsed { get; private set; } = 0f;

			/// <summary>
			/// A new reference starts at count 1, standing for the request that caused the load.
			/// </summary>
			public DlcImageReference(Texture2D texture)
			{
				Texture = texture;
				RefCount = 1;
				LastTimeUsed = Time.unscaledTime;
			}

			internal void IncrementCount()
			{
				RefCount++;
				LastTimeUsed = Time.unscaledTime;
			}

			/// <summary>
			/// Never drops below zero, and a release at zero leaves LastTimeUsed unchanged.
			/// </summary>
			internal void DecrementCount()
			{
				if (RefCount > 0)
				{
					RefCount--;
					LastTimeUsed = Time.unscaledTime;
				}
			}
		}
		public delegate void OnImagePrefetchedCallback(Texture2D texture);

		/// <summary>
		/// A queued download. Callbacks gathers every request for the same id made while the entry
		/// waits or downloads.
		/// </summary>
		private class PendingImageToDownload
		{
			public string ID { get; }
			public List<OnImagePrefetchedCallback> Callbacks { get; }

			public PendingImageToDownload(string id, OnImagePrefetchedCallback callback)
			{
				ID = id;
				Callbacks = new List<OnImagePrefetchedCallback> { callback };
			}

			public PendingImageToDownload(string id)
			{
				ID = id;
				Callbacks = new List<OnImagePrefetchedCallback>();
			}
		}

		/// <summary>
		/// Seconds an image may sit at zero references before the cleanup coroutine destroys it.
		/// </summary>
		[SerializeField] private float _unusedAssetsMaxLifetime = 30f;
		private DlcImagesData _dlcImagesData = null;
		private MonoBehaviour _coroutineRunner = null;
		private Coroutine _periodicCheckCoroutine = null;
		private readonly Dictionary<string, DlcImageReference> _dlcImages = new Dictionary<string, DlcImageReference>();
		/// <summary>
		/// Scratch list so expired ids can be removed after the dictionary enumeration ends, since
		/// removing during enumeration would throw.
		/// </summary>
		private readonly List<string> _referencesToRemove = new List<string>();
		private Coroutine _pendingImagesCoroutine = null;
		private readonly List<PendingImageToDownload> _imagesToDownload = new List<PendingImageToDownload>();
		private DlcImageCatalog _catalog = new DlcImageCatalog();

		/// <summary>
		/// Both coroutines run on coroutineRunner. Without a runner neither starts, and queued
		/// images are never downloaded.
		/// </summary>
		public void Init(DlcImagesData data, MonoBehaviour coroutineRunner)
		{
			_dlcImagesData = data;
			_coroutineRunner = coroutineRunner;

			Application.quitting += HandleApplicationQuitting;

			StartProcessing();
			StartPeriodicUnusedDlcCheck();

			Broadcaster.Instance.Broadcast(new DlcUpdatedEvent { Dlc = this });
		}

		private void HandleApplicationQuitting()
		{
			Application.quitting -= HandleApplicationQuitting;

			StopProcessing();
			StopPeriodicUnusedDlcCheck();
		}

		public void RegisterImages(List<string> imageIds)
		{
			_catalog.RegisterImages(imageIds);
		}

		/// <summary>
		/// Downloads stay blocked until this runs. The purge receives the registered ids and the
		/// image data, and IsReady is set only after it.
		/// </summary>
		public void MarkCatalogReady()
		{
			if (_catalog != null)
			{
				DlcCacheUtils.PurgeDlcItemCache(_catalog.Images, _dlcImagesData);
				_catalog.IsReady = true;
			}
		}

		/// <summary>
		/// Lookup order: a loaded texture (count +1, callback runs immediately), then the disk
		/// cache (new reference at count 1, callback from the load), then the download queue.
		/// </summary>
		public void GetTexture(string id, OnImagePrefetchedCallback onCompleted)
		{
			if (_dlcImages.TryGetValue(id, out DlcImageReference dlcImage))
			{
				dlcImage.IncrementCount();
				onCompleted?.Invoke(dlcImage.Texture);
				return;
			}

			if (_dlcImagesData.TryGetValue(id, out DlcImagesSchema dlcImageToLoad))
			{
				if (DlcCacheUtils.HasDlcItemInCache(dlcImageToLoad))
				{
					DlcCacheUtils.LoadDlcItemFromCache(dlcImageToLoad, (Texture2D texture) => CreateDlcImageReferenceAndNotify(id, texture, onCompleted));
					return;
				}
			}

			// An entry stays in the queue until its download completes, so this also finds an
			// image that is currently downloading; the new callback joins it instead of queueing
			// again.
			PendingImageToDownload pendingImageToDownload = _imagesToDownload.Find(x => x.ID == id);

			if (pendingImageToDownload != null)
			{
				pendingImageToDownload.Callbacks.Add(onCompleted);
			}
			else
			{
				_imagesToDownload.Add(new PendingImageToDownload(id, onCompleted));
			}
		}

		/// <summary>
		/// Null, empty or unloaded ids are ignored. The texture is not destroyed here; the cleanup
		/// coroutine does that once the count has been zero long enough.
		/// </summary>
		public void ReleaseTexture(string id)
		{
			if (!string.IsNullOrEmpty(id))
			{
				if (_dlcImages.TryGetValue(id, out DlcImageReference dlcImage))
				{
					dlcImage.DecrementCount();
				}
			}
		}

		/// <summary>
		/// Destroys every loaded texture whatever its count and empties the table. Queued downloads
		/// are untouched.
		/// </summary>
		public void UnloadLoadedImages()
		{
			foreach (var item in _dlcImages)
			{
				Destroy(item.Value.Texture);
			}

			_dlcImages.Clear();
		}

		#region Periodic cleanup of unused images functionality
		/// <summary>
		/// Starts only when a runner exists, the check is not already running, and the CMS setting
		/// enables cleanup.
		/// </summary>
		public void StartPeriodicUnusedDlcCheck()
		{
			if (_coroutineRunner != null && _periodicCheckCoroutine == null && CMSGlobalSettings.DlcUnusedImageCleanupEnabled)
			{
				_periodicCheckCoroutine = _coroutineRunner.StartCoroutine(PerformPeriodicCheckCoroutine());
			}
		}
		
		public void StopPeriodicUnusedDlcCheck()
		{
			if (_coroutineRunner != null && _periodicCheckCoroutine != null && CMSGlobalSettings.DlcUnusedImageCleanupEnabled)
			{
				_coroutineRunner.StopCoroutine(_periodicCheckCoroutine);
				_periodicCheckCoroutine = null;
			}
		}

		/// <summary>
		/// Example with the default lifetime of 30: an image released to zero at t=100 is destroyed
		/// on the first one-second pass after t=130. A GetTexture in between raises the count and
		/// keeps the image.
		/// </summary>
		private System.Collections.IEnumerator PerformPeriodicCheckCoroutine()
		{
			WaitForSeconds wfs = CoroutineUtils.WaitForSeconds.Get(1.0f);
			while (true)
			{
				float t = Time.unscaledTime;

				foreach (var kvp in _dlcImages)
				{
					if (kvp.Value.RefCount == 0 && t > (kvp.Value.LastTimeUsed + _unusedAssetsMaxLifetime))
					{
						Destroy(kvp.Value.Texture);
						_referencesToRemove.Add(kvp.Key);
					}
				}

				if (_referencesToRemove.Count > 0)
				{
					foreach (string id in _referencesToRemove)
					{
						_dlcImages.Remove(id);
					}

					GDbg.DebugLog($"[Dlc] Unloaded {_referencesToRemove.Count} unused DLC images. Images loaded = {_dlcImages.Count}.");

					_referencesToRemove.Clear();
				}

				yield return wfs;
			}
		}
		#endregion

		#region Processing functionality
		public void StartProcessing()
		{
			if (_coroutineRunner != null && _pendingImagesCoroutine == null)
			{
				_pendingImagesCoroutine = _coroutineRunner.StartCoroutine(ProcessPendingImages());
			}
		}

		public void StopProcessing()
		{
			if (_coroutineRunner != null && _pendingImagesCoroutine != null)
			{
				_coroutineRunner.StopCoroutine(_pendingImagesCoroutine);
			}
		}

		/// <summary>
		/// Handles one image at a time, always from the head of the queue.
		/// </summary>
		private System.Collections.IEnumerator ProcessPendingImages()
		{
			var endOfFrameWait = CoroutineUtils.WaitForEndOfFrame;
			yield return CoroutineUtils.WaitUntil(() => _catalog != null && _catalog.IsReady);

			while (!ApplicationUtils.IsQuitting)
			{
				if (_imagesToDownload.Count > 0)
				{
					PendingImageToDownload imageToDownload = _imagesToDownload[0];
					bool isProcessingImage = true;

					// The load paths create a reference at count 1. This callback drops that
					// count, then adds one per callback that still has a target object; a static
					// method's delegate has none, so it is skipped. Example: three queued
					// callbacks, one without a target, end at count 2.
					DownloadDlcItem(imageToDownload.ID, (Texture2D texture) =>
					{
						DlcImageReference dlcImageReference = null;
						_dlcImages.TryGetValue(imageToDownload.ID, out dlcImageReference);

						dlcImageReference?.DecrementCount();

						foreach (OnImagePrefetchedCallback cb in imageToDownload.Callbacks)
						{
							if (cb?.Target != null)
							{
								dlcImageReference?.IncrementCount();
								cb.Invoke(texture);
							}
						}

						isProcessingImage = false;
					});

					yield return CoroutineUtils.WaitUntil(() => !isProcessingImage);
					// Removed only after completion so that GetTexture calls made during the
					// download append to this entry.
					_imagesToDownload.RemoveAt(0);
					yield return endOfFrameWait;
				}

				// The file map is written to disk each time the queue drains.
				if (_imagesToDownload.Count == 0)
				{
					DlcCacheUtils.WriteFileMapToDisk();
				}

				yield return CoroutineUtils.WaitUntil(() => _imagesToDownload.Count > 0);
			}
		}

		/// <summary>
		/// Removes a callback from a still-queued entry so it is not invoked when the download
		/// finishes; it has no effect once the image is loaded.
		/// </summary>
		public void DeregisterTextureDownloadedHandler(string dlcImageId, OnImagePrefetchedCallback onCompleted)
		{
			foreach (var dlcImage in _imagesToDownload)
			{
				if (dlcImage.ID == dlcImageId)
				{
					dlcImage.Callbacks.Remove(onCompleted);
				}
			}
		}

		/// <summary>
		/// An id missing from the data gets the white texture and no reference entry, so the
		/// caller's table lookup finds nothing to count.
		/// </summary>
		private void DownloadDlcItem(string id, OnImagePrefetchedCallback onCompleted)
		{
			if (_dlcImagesData.TryGetValue(id, out var dlcImage))
			{
				if (DlcCacheUtils.HasDlcItemInCache(dlcImage))
				{
					DlcCacheUtils.LoadDlcItemFromCache(dlcImage, (Texture2D texture) => CreateDlcImageReferenceAndNotify(id, texture, onCompleted));
				}
				else
				{
					_coroutineRunner.StartCoroutine(DownloadDlcItemCoroutine(dlcImage, onCompleted));
				}
			}
			else
			{
				if (!AutomatedTestUtils.IsAutomatedTest)
				{
					DebugLogError($"[Dlc] PrefetchImages: Failed to find '{id}' in DlcImages.");
				}

				onCompleted?.Invoke(Texture2D.whiteTexture);
			}
		}

		private System.Collections.IEnumerator DownloadDlcItemCoroutine(DlcImagesSchema dlcImage, OnImagePrefetchedCallback onCompleted)
		{
			string url = dlcImage.DlcItem.Base + dlcImage.DlcItem.Path;

			if (!DlcCacheUtils.AllowImagesOver2MB())
			{
				long imageSize = 0;
				yield return GetFileSize(url, (long size) => { imageSize = size; });

				// The limit is 2 MB in bytes. A failed HEAD request reports -1, which passes this
				// check, so the download is still tried.
				bool canDownloadImage = imageSize <= 2097152L;

				if (!canDownloadImage)
				{
					DebugLogWarning($"[Dlc] DownloadDlcItemCoroutine: Image '{url}' is too big to download. Skipping download...");
					onCompleted.Invoke(Texture2D.whiteTexture);
					yield break;
				}
			}
			Texture2D downloadedTexture = null;

			using (var uwr = UnityWebRequestTexture.GetTexture(url))
			{
				yield return uwr.SendWebRequest();

				if (uwr.isNetworkError || uwr.isHttpError)
				{
					Debug.LogWarning($"[Dlc] Failed to download '{url}'. Error = '{uwr.error}.'");
				}
				else
				{
					downloadedTexture = DownloadHandlerTexture.GetContent(uwr);

					if (downloadedTexture != null)
					{
						// Saved to disk only when the image is not already cached.
						if (!DlcCacheUtils.HasDlcItemInCache(dlcImage))
						{
							DlcCacheUtils.SaveDlcItemToCache(dlcImage, downloadedTexture);
						}

						CreateDlcImageReferenceAndNotify(dlcImage.Id, downloadedTexture);
					}
				}
			}

			// On any failure the callback still runs, with the white texture, which is never added
			// to the table.
			onCompleted.Invoke(downloadedTexture ?? Texture2D.whiteTexture);
		}

		/// <summary>
		/// Dictionary.Add throws on an id already present. The error is logged, the older reference
		/// is kept, and the callback still receives the new texture.
		/// </summary>
		private void CreateDlcImageReferenceAndNotify(string id, Texture2D texture, OnImagePrefetchedCallback onCompleted = null)
		{
			try
			{
				_dlcImages.Add(id, new DlcImageReference(texture));
			}
			catch (Exception e)
			{
				DebugLogError($"[Dlc] Dlc.CreateDlcImageReferenceAndNotify: {e}");
			}

			onCompleted?.Invoke(texture);
		}

		/// <summary>
		/// Reads Content-Length from a HEAD request; a missing header converts to 0.
		/// </summary>
		private System.Collections.IEnumerator GetFileSize(string url, Action<long> onCompleted)
		{
			using (var uwr = UnityWebRequest.Head(url))
			{
				yield return uwr.SendWebRequest();

				string size = uwr.GetResponseHeader("Content-Length");
				if (uwr.isNetworkError || uwr.isHttpError)
				{
					DebugLog("[Dlc] Dlc.GetFileSize: Error While Getting Length: " + uwr.error);
					onCompleted?.Invoke(-1);
				}
				else
				{
					long sizeBytes = Convert.ToInt64(size);
					onCompleted?.Invoke(sizeBytes);
				}
			}
		}
		#endregion

		#region Debug functionality
		private void DebugLog(object message)
		{
			GDbg.DebugLog(message);
		}

		private void DebugLogWarning(object message)
		{
			GDbg.DebugLogWarning(message);
		}

		private void DebugLogError(object message)
		{
			GDbg.DebugLogError(message);
		}

		/// <summary>
		/// Logs every loaded id together with its current reference count.
		/// </summary>
		public void DumpReferences()
		{
			string buffer = "";

			foreach (var kvp in _dlcImages)
			{
				buffer += $"{kvp.Key} = {kvp.Value.RefCount}\n";
			}

			Debug.Log($"[Dlc] DumpReferences ({_dlcImages.Count}):\n{buffer}");
		}
		#endregion
	}
}
