/*
 * Fills a reward's detail panel with its name, point price, description and large image, plus
 * either a prize drawing deadline or an approximate retail value. After this synchronous fill,
 * Initialize starts coroutines that adjust the layout once Unity has sized the text. In the
 * store's landscape game scene it hides the retail and deadline lines and shows or hides the about
 * block according to isActiveAboutText.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;
using System;
using System.Globalization;
using SyreRia;

public class RCRewardInfoView : MonoBehaviour {

	/// <summary>
	/// The n format adds group separators and two decimals, so 1234.5 becomes $1,234.50 in an en-US
	/// culture.
	/// </summary>
	private const string RETAIL_TEXT_FORMAT = "Approximate Retail Value: ${0:n}";
	private const string DRAWING_DATE_TEXT_FORMAT = "Entries must be submitted by {0} ET. Winners will be announced within a week after the drawing ends.";
	[SerializeField]
	private Text nameText;
	
	[SerializeField]
	private Text priceText;

	[SerializeField]
	private Text priceType;

	[SerializeField]
	private Text aboutText;

	[SerializeField]
	private Text retailText;
	
	[SerializeField]
	private Text drawingDateText;
	
	[SerializeField]
	private Image itemImage;

	[SerializeField]
	private GameObject aboutGameObject;

	[SerializeField]
	private GameObject retailGameObject;

	[SerializeField]
	private GameObject drawingGameObject;

	public void Initialize(Reward reward, bool isActiveAboutText = true)
	{
		if (reward.PrizeDrawing) {
			priceType.text = "Reward Points Per Entry";
			
			retailText.enabled = false;

			if (drawingGameObject != null) {
				drawingGameObject.gameObject.SetActive(true);
			}

			// The invariant culture keeps the deadline format the same whatever the device locale
			// is.
			drawingDateText.text = string.Format(DRAWING_DATE_TEXT_FORMAT, reward.EndsAt.ToString("M/d/yy h:mmtt", CultureInfo.InvariantCulture).ToLower());
		} else {
			priceType.text = "Reward Points";
			
			if (drawingGameObject != null) {
				retailText.gameObject.SetActive(true);
			}

			retailText.text = string.Format(RETAIL_TEXT_FORMAT, reward.RetailValue);
			drawingDateText.text = string.Empty;
		}
		
		priceText.text = TextUtils.FormatValueWithCommas(reward.Value, true);
		nameText.text = reward.Name;
		aboutText.text = reward.Description;
		
		loadImage(reward.Creatives.Large);

		StartCoroutine(setScrollPosition());

		if (!GALROREL.I.IsStore) {
			StartCoroutine(clampNameTextHeight());
		} else if (GALROREL.I.Screens.CurrentScene == ScreenService.CommonScene.GameSceneLandscape) {
			retailText.gameObject.SetActive(false);
			drawingDateText.gameObject.SetActive(false);

			if (aboutGameObject != null) {
				aboutGameObject.SetActive(isActiveAboutText);
			}
		}
	}

	private IEnumerator setScrollPosition() {
		if (GALROREL.I.Screens.CurrentScene == ScreenService.CommonScene.GameScenePortrait) {
			yield break;
		}
		
		yield return new WaitForEndOfFrame();

		// Waiting for the end of the frame lets the about text's rect reflect its laid-out size;
		// the adjustment runs only when that text is shorter than 110 units.
		if (aboutText.rectTransform.rect.size.y < 110) {
			float aboutPositionY = aboutGameObject.GetComponent<RectTransform>().anchoredPosition.y;
			float aboutPreferredHeight = aboutGameObject.GetComponent<LayoutElement>().preferredHeight;
			
			// The retail line's y becomes the about block's y minus the text height plus 35, so an
			// about block at -200 with text 80 tall puts it at -245.
			retailText.rectTransform.anchoredPosition = new Vector2 (retailText.rectTransform.anchoredPosition.x , (aboutPositionY - aboutText.rectTransform.rect.size.y) + 35);
			// P - (P - h) reduces to h, so the about block's preferred height becomes the text
			// height, for example 80 instead of 150.
			aboutGameObject.GetComponent<LayoutElement>().preferredHeight = aboutPreferredHeight - (aboutPreferredHeight - aboutText.rectTransform.rect.size.y);
		}
	}
	
	private IEnumerator clampNameTextHeight()
	{
		yield return null;

		var rect = nameText.transform as RectTransform;

		// One frame later the name's size is available; its height is clamped to between 28 and
		// 56, so 70 becomes 56 and 20 becomes 28.
		nameText.GetComponent<LayoutElement>().preferredHeight = Mathf.Clamp(rect.sizeDelta.y, 28, 56);
	}

	private void loadImage(string url)
	{
		GALROREL.I.Assets.LoadSprite(url, delegate (Sprite sprite) {
			if (itemImage != null && sprite != null) {
				itemImage.sprite = sprite;
			}
		}, false, true);
	}

}
