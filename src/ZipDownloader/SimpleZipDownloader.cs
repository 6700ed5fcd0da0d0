using System;
using System.Collections;
using System.Collections.Generic;
using DebugTools;
using UnityEngine;
using Debugger = DebugTools.Debugger;

namespace ZipDownloader
{
	public class SimpleZipDownloader : MonoBehaviour
	{
		public delegate void OnDownloadSuccessful();

		public delegate void OnDownloadUnsuccessful ( ErrorCode code);

		private IEnumerator _downloadCoroutine = null;

		private List<string> _storagePath = new List<string>();

		[SerializeField] private DownloadTimeout _timeout;

		public enum ErrorCode
		{
			WrongUrlError,
			RequestError,
			DiskSpaceError,
			UnzipError,
			TimeoutError
		}

		public event OnDownloadSuccessful OnSuccess;

		public event OnDownloadUnsuccessful OnError;

		/// <summary>
		/// Configure the path where the assets are going to be stored. The path is placed under the persistentDataPath.
		/// </summary>
		/// <param name="path">The handle to use in the path.</param>
		public void ConfigureStoragePath(string path)
		{
			_storagePath.Add(Application.persistentDataPath + "/" + path + "/");
		}

		/// <summary>
		/// Initialize with a list of urls to download the assets.
		/// </summary>
		/// <param name="urls">Urls of the Zip that we want to download.</param>
		public void Init(List<string> urls)
		{
			if (urls.Count == 0)
			{
				Debugger.LogWarning("Trying to download assets with an empty list of URLs. Aborting.", LogColor.white);
				return;
			}

			foreach (var url in urls)
			{
				if (url == null)
				{
					Debug.LogError("Initializing with null URL. Aborting...");
					OnError?.Invoke(ErrorCode.WrongUrlError);
					return;
				}

				var diskSpace = PlatformUtilsManager.GetFileSystemFreeSpace();
				diskSpace = diskSpace / 1048576;

				if (diskSpace < 50)
				{
					OnError?.Invoke(ErrorCode.DiskSpaceError);
					return;
				}

				string cacheCleaner = "?t=" + UnityEngine.Random.value;
				string fullPath = url + cacheCleaner;

				_downloadCoroutine = Download(fullPath);
				StartCoroutine(_downloadCoroutine);
			}
		}

		/// <summary>
		/// Download the assets via WWW. This process calls the OnSuccess/OnError events.
		/// </summary>
		private IEnumerator Download(string url)
		{
			string storagePath = _storagePath[0];
			_storagePath.RemoveAt(0);

			_timeout.OnTimeoutReached -= OnTimeoutReached;
			_timeout.OnTimeoutReached += OnTimeoutReached;
			_timeout.Init();

			WWW www = new WWW(url);

			yield return www;

			_timeout.Stop();

			if (!string.IsNullOrEmpty(www.error))
			{
				Debug.LogError(string.Format("Got the following error downloading from URL: {0}", www.url));
				Debug.LogError(www.error);

				www.Dispose();
				OnError?.Invoke(ErrorCode.RequestError);
				yield break;
			}

			if (!www.isDone)
			{
				www.Dispose();
				OnError?.Invoke(ErrorCode.RequestError);
				yield break;
			}

			try
			{
				Debugger.LogInfo($"Download completed with {www.bytesDownloaded} bytes.", LogColor.white);
				ZipFile.UnZip(storagePath, www.bytes);
			}
			catch (Exception exception)
			{
				Debug.LogError(string.Format(exception.GetBaseException().ToString()));
				www.Dispose();
				OnError?.Invoke(ErrorCode.UnzipError);
				yield break;
			}

			www.Dispose();
			OnSuccess?.Invoke();
		}

		private void OnTimeoutReached()
		{
			_timeout.OnTimeoutReached -= OnTimeoutReached;

			StopAllCoroutines();

			OnError?.Invoke(ErrorCode.TimeoutError);
		}


		private void LoadImagesIntoTextures()
		{
		}
	}
}
