/*
 * Lists games as clickable items and reports either the chosen game or a close back to the caller.
 * Initialize stores the callback, loads the item prefab from Resources, then spawns one item per
 * game under itemsRoot and wires each item's click to onItemClicked. Each way out goes through
 * resolve, which calls the callback and then hides the popup.
 */
namespace SyreRia
{
    using System.Collections.Generic;

    using SyreRia;

    using UnityEngine;
    using UnityEngine.UI;

    public class GameSwitchPopup : AbstractPopup
    {
        [SerializeField]
        private Text timeRemaining;
        [SerializeField]
        private Transform itemsRoot;
        public delegate void Handler(Result result, GalrorelGame game);
        public enum Result
        {
            Close,
            OpenGame
        }

        private Handler handler;
        private GameSwitchItem itemPrefab;
        private List<GameSwitchItem> items;
        
        public void Initialize(GalrorelGame[] games, Handler handler)
        {


            this.handler = handler;
            items = new List<GameSwitchItem>();
            // The prefab must be loaded first, because createItem instantiates itemPrefab for
            // every game.
            initPrefabs();
            showItems(games);
        }

        void showItems(GalrorelGame[] games)
        {
            // An empty array adds no items; a null array throws here.
            foreach(GalrorelGame game in games)
            {
                items.Add (createItem(game));
            }
        }

        GameSwitchItem createItem(GalrorelGame game)
        {
            GameSwitchItem item = Instantiate<GameSwitchItem>(itemPrefab);
            // Passing false keeps the prefab's local layout relative to itemsRoot instead of its
            // world position.
            item.transform.SetParent(itemsRoot, false);
            item.Initialize(game, onItemClicked);
            return item;
        }

        void initPrefabs()
        {
            itemPrefab = Resources.Load<GameSwitchItem>("Prefabs/UI/GameSwitchItem");
        }

        private void onItemClicked(GalrorelGame game)
        {
            resolve(Result.OpenGame, game);
        }

        public void OnCloseButtonClick()
        {
            resolve(Result.Close);
        }

        /// <summary>
        /// Returning to the current game is reported the same way as closing: Result.Close with a
        /// null game.
        /// </summary>
        public void OnReturnToGameButtonClick()
        {
            resolve(Result.Close);
        }

        /// <summary>
        /// The callback is optional, but the popup hides either way.
        /// </summary>
        protected void resolve(Result result, GalrorelGame game = null)
        {
            if (handler != null)
                handler.Invoke(result, game);
            Hide();
        }
    }
}
