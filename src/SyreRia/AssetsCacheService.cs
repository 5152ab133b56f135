/*
 * Downloads textures and sprites by URL through AssetLoader and keeps them in per-URL
 * dictionaries. Each in-flight loader sits in the loaders list until its completion callback
 * removes it. Pause events stop every listed loader, resume calls Load on them again, and Clear
 * terminates them all. Initialize subscribes to GALROREL.I.Application.PauseEvent, so the
 * application service must already exist.
 */
using UnityEngine;

namespace SyreRia {
    public class AssetsCacheService : AbstractGalrorelService {
        //----------------------------------------
        // Public Interface
        //----------------------------------------
        public delegate void TextureLoadDelegate(Texture texture);
        public delegate void SpriteLoadDelegate(Sprite sprite);

        public override void Initialize () {
            GALROREL.I.Application.PauseEvent += onApplicationPaused;
        }

        /// <summary>
        /// Clear empties the loader list but keeps both caches.
        /// </summary>
        public override void Clear () {
            foreach (AssetLoader loader in loaders) {
                loader.Terminate();
            }
            loaders.Clear();
        }

        public void LoadRewardIamge(string url, TextureLoadDelegate handler, bool forceLoad = false) {
            // On a cache hit the handler runs synchronously. Failed loads are never cached, so the
            // next call retries them.
            if (forceLoad || !texturesCache.ContainsKey(url)) {
                AssetLoader loader = new AssetLoader(this, url);
                loader.OnLoadComplete += (AssetLoader assetLoader) => {
                    Texture texture = storeTexture(url, assetLoader);
                    
                    handleAssetLoaded(assetLoader);
                    
                    if (handler != null) handler(texture);
                };

                // Listed so that pause, resume and Clear reach the loader until handleAssetLoaded
                // removes it.
                loaders.Add(loader);
                loader.Load();
            } else {
                handler(texturesCache[url]);
            }
        }

        public void LoadSprite(string url, SpriteLoadDelegate handler, bool forceLoad = false, bool useStorageCache = true) {
            // With useStorageCache true (the default) a new load always starts. The in-memory
            // sprite cache is consulted only when useStorageCache is false and forceLoad is false.
            if (forceLoad || useStorageCache || !spritesCache.ContainsKey(url)) {
                AssetLoader loader = new AssetLoader(this, url, useStorageCache);
                loader.OnLoadComplete += (AssetLoader assetLoader) => {
                    Sprite sprite = storeSprite(url, assetLoader, useStorageCache);
                    
                    handleAssetLoaded(assetLoader);
                    
                    if (handler != null) handler(sprite);
                    
                    // Unlike the texture path, the sprite loader is terminated after the handler
                    // has received its sprite.
                    assetLoader.Terminate();
                };
                
                loaders.Add(loader);
                loader.Load();
            } else {
                handler(spritesCache[url]);
            }
        }

        //----------------------------------------
        // Private Core
        //----------------------------------------

        private Texture storeTexture(string url, AssetLoader loader) {
            Texture texture = null;
            
            if (loader.Success) {
                texture = loader.CloneTexture();
                texturesCache[url] = texture;
            }
            
            return texture;
        }

        private Sprite storeSprite(string url, AssetLoader loader, bool useStorageCache = false) {
            Sprite sprite = null;

            if (loader.Success) {
                Texture2D nonreadable = loader.GetNonReadableTexture();
                // An exactly 8x8 texture counts as invalid and yields a null sprite. The pivot
                // Vector3.one * 0.5f converts to the centre (0.5, 0.5).
                if (isValidTexture(nonreadable))
                    sprite = Sprite.Create(nonreadable, new Rect(0, 0, nonreadable.width, nonreadable.height), Vector3.one * 0.5f);
                // When a valid load produces a null sprite, it is still cached here. Later calls
                // for that URL then get null from the cache until forceLoad is set.
                if (!useStorageCache)
                    spritesCache[url] = sprite;
            }

            return sprite;
        }

        private bool isValidTexture(Texture2D texture) {
            if (texture.width != 8 || texture.height != 8) {
                return true;
            }
            return false;
        }

        private void handleAssetLoaded(AssetLoader loader) {
            loaders.Remove(loader);
        }

        //----------------------------------------
        // Private Properties
        //----------------------------------------
        private System.Collections.Generic.Dictionary<string, Texture> texturesCache = new System.Collections.Generic.Dictionary<string, Texture>();

        private System.Collections.Generic.Dictionary<string, Sprite> spritesCache = new System.Collections.Generic.Dictionary<string, Sprite>();

        private System.Collections.Generic.List<AssetLoader> loaders = new System.Collections.Generic.List<AssetLoader>();

        /// <summary>
        /// Resume restarts only the loaders still listed, meaning those whose completion has not
        /// yet removed them.
        /// </summary>
        private void onApplicationPaused(bool paused) {
            if(paused) {
                foreach (AssetLoader loader in loaders) {
                    loader.Stop();
                }
            } else {
                foreach (AssetLoader loader in loaders) {
                    if(loader != null) {
                        loader.Load();
                    } else {
                        Debug.Log("Loader is null");
                    }
                }
            }
        }
    }
}
