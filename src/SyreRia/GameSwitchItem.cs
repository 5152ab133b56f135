/*
 * Makes one game thumbnail button: Initialize stores the game and the handler and loads the
 * thumbnail, and a click passes the game to the handler.
 */
using UnityEngine;
using UnityEngine.UI;

namespace SyreRia
{
	public class GameSwitchItem : MonoBehaviour
	{	
		[SerializeField]
		private Image itemImage;
		[SerializeField]
		private Button button;
		
		private Handler handler;
		private GalrorelGame game;

		public void Initialize(GalrorelGame game, Handler handler)
		{
			this.handler = handler;
			this.game = game;

			loadImage(game.Thumb);
		}
		
		private void loadImage(string url)
		{
			GALROREL.I.Assets.LoadSprite(url, delegate(Sprite sprite) 
			{ 
					// Skips the update if this item was destroyed before loading finished or if no
					// sprite came back.
					if(this != null && sprite != null)
					{
						itemImage.sprite = sprite;
					}
					});
		}

		private void onButtonClicked()
		{
			resolve(game);
		}

		private void resolve(GalrorelGame game)
		{
			if(handler != null)
				handler(game);
		}
		
		private void Awake()
		{
			button.onClick.AddListener(onButtonClicked);
		}

		public delegate void Handler(GalrorelGame game);
	}
}
