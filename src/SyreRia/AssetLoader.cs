/*
 * Fetches one asset by URL through a WWW request run as a coroutine, optionally caches its bytes
 * on disk, then passes itself to OnLoadComplete. Once the callback returns, clear disposes the
 * request and drops the callback, URL and data. Texture, text and audio getters therefore work
 * only inside the callback. Stop cancels a running load and permits another Load.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

namespace SyreRia
{
	public class AssetLoader
	{
		public delegate void AssetLoadDelegate(AssetLoader loader);

		private string url;
		private WWW loader;
		private object data;
		private bool useCache;
		private string filePath;

		public AssetLoadDelegate OnLoadComplete;
		private AssetsCacheService assetsCacheService;

		private bool isLoadStarted = false;
		private Coroutine loadCoroutine;

		public AssetLoader(AssetsCacheService assetsCacheService, string url, bool useCache = false, object data = null)
		{
			this.assetsCacheService = assetsCacheService;
			this.url = url;
			this.useCache = useCache;
			this.data = data;
		}

		public void Load()
		{
			if(!isLoadStarted)
			{
				// Set before the coroutine starts, so a second Load during a running load is
				// ignored.
				isLoadStarted = true;

				loadCoroutine = GALROREL.I.StartCoroutine(startLoad());
			}
		}

		public void Stop()
		{
			if(isLoadStarted)
			{
				GALROREL.I.StopCoroutine(loadCoroutine);

				loadCoroutine = null;

				if(loader != null)
					loader.Dispose();
				loader = null;

				isLoadStarted = false;
			}
		}

		public void Terminate()
		{
			clear();
		}

		public WWW Loader
		{
			get
			{
				return loader;
			}
		}

		public object Data
		{
			get
			{
				return data;
			}
		}

		public bool Success
		{
			get
			{
				return loader != null && String.IsNullOrEmpty(loader.error);
			}
		}

		public AudioClip GetAudioClicp(bool threeD, bool stream, AudioType audioType)
		{
			return loader.GetAudioClip(threeD, stream, audioType);
		}

		public AudioClip GetAudioClicp()
		{
			return loader.GetAudioClip(false);
		}

		/// <summary>
		/// Copies the loaded image into a new same-size, same-format texture without mipmaps, then
		/// destroys the texture read from the request.
		/// </summary>
		public Texture2D CloneTexture()
		{
			Texture2D tex2DSrc = loader.texture;
			Texture2D tex2DNew = new Texture2D(tex2DSrc.width, tex2DSrc.height, tex2DSrc.format, false); 
			loader.LoadImageIntoTexture(tex2DNew); 
			tex2DNew.Apply();
			UnityEngine.Object.Destroy(tex2DSrc);

			return tex2DNew;
		}

		public Texture2D GetTexture()
		{
			return loader.texture;
		}

		public Texture2D GetNonReadableTexture()
		{
			return loader.textureNonReadable;
		}

		public string GetText()
		{
			return loader.text;
		}

		private System.Collections.IEnumerator startLoad()
		{
			if(useCache)
			{
				filePath = Application.persistentDataPath + "/" + url.GetHashCode();

				if(System.IO.File.Exists(filePath))
				{
					url = "file://" + filePath;
				}
			}

			loader = new WWW(url);

			yield return loader;

			handleAssetLoadComplete();
		}

		private void handleAssetLoadComplete()
		{
			// Writes only successful loads, and only when no file exists yet, so a load already
			// served from the cache is not rewritten.
			if(useCache && Success && !System.IO.File.Exists(filePath))
			{
				System.IO.File.WriteAllBytes(filePath, loader.bytes);
			}

			if(OnLoadComplete != null)
				OnLoadComplete(this);

			clear();
		}

		private void clear()
		{
			if(loader != null)
				loader.Dispose();
			
			OnLoadComplete = null;
			loader = null;
			url = null;
			isLoadStarted = false;
			data = null;
		}


	}
}
