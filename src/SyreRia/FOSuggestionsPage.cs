/*
 * Upsell page shown after a food is added to the check. Initialize stores the category and the
 * submitted food, shows a confirmation line, loads the item prefab and requests upsell foods for
 * that food. Each suggestion item gets the content root, the bottom line and a callback that
 * closes every open options panel. Adding from an item, or pressing continue, check, back or the
 * close area, goes to a handler whose boolean return decides whether the page hides. A blurred
 * backdrop fades in after showing and out before hiding.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;

namespace SyreRia
{
	public class FOSuggestionsPage : FOAbstractPage
	{
		/// <summary>
		/// For a submitted food named "Fries" this yields "Fries has been added to your check."
		/// </summary>
		private const string AddInfoFormat = "{0} has been added to your check.";

		/// <summary>
		/// The handler returns true to hide the page; added is passed through from the suggestion
		/// item.
		/// </summary>
		public delegate bool Handler(Result result, FoodOrder order, bool added);
		public enum Result
		{
			Back,
			ContinueOrdering,
			OpenCheck,
			AddOrder
		}

		[SerializeField]
		private RectTransform contentRoot;
		[SerializeField]
		private RectTransform bottomLine;
		[SerializeField]
		private Text addInfoText;
		[SerializeField]
		private Button continueButton;
		[SerializeField]
		private Button checkButton;
		[SerializeField]
		private Button backButton;
		[SerializeField]
		private Button closeAreaButton;
		[SerializeField]
		private Image blurredArea;

		private Handler handler;

		private List<FOSuggestionFoodItem> items;

		private FOSuggestionFoodItem foodItemPrefab;

		private int category;
		private Food food;

		/// <summary>
		/// submittedFood must be non-null, since its Name and Id are read right away.
		/// </summary>
		public void Initialize(int category, Food submittedFood, Handler handler = null)
		{
			this.handler = handler;
			this.category = category;
			this.food = submittedFood;

			items = new List<FOSuggestionFoodItem>();
			addInfoText.text = string.Format(AddInfoFormat, submittedFood.Name);

			initializePrefabs();

			loadFoods();
		}

		private void loadFoods()
		{
			// The submitted food's id is sent both as a one-element array and as a single id, with
			// the category as a string.
			GALROREL.I.Foods.LoadUpsells(new string[] { food.Id.ToString() }, food.Id.ToString(), this.category.ToString(), delegate(UpsellFoodsResponse response)
				{
					if (this != null)
					{
						if (response.Success)
						{
                            // A successful response with no foods shows no items and logs nothing.
                            if (response.Foods != null)
							    showItems(response.Foods);
						}
						else
						{
							Debug.LogError("Error while loading foods");
						}
					}
				});
		}

		private void showItems(Food[] foods)
		{
			foreach (var food in foods)
			{
				items.Add(createFoodCategoryItem(food));
			}
		}
		
		private void initializePrefabs()
		{
			if (foodItemPrefab == null)
			{
				foodItemPrefab = Resources.Load<FOSuggestionFoodItem>("Prefabs/FoodOrder/Items/FOSuggestionFoodItem");
			}
		}

		private FOSuggestionFoodItem createFoodCategoryItem(Food food)
		{
			FOSuggestionFoodItem item = Instantiate(foodItemPrefab);
			item.transform.SetParent(contentRoot, false);

			// Each item gets hideOpenOptions as a callback, so any item can close the options of
			// all the others.
			item.Initialize(food, contentRoot, bottomLine, hideOpenOptions, onFoodClicked);

			return item;
		}

		/// <summary>
		/// With no handler the page always hides; otherwise the handler's return value decides.
		/// </summary>
		private void setResult(Result result, FoodOrder order = null, bool added = false)
		{
			bool hide = true;
			if (handler != null)
			{
				hide = handler(result, order, added);
			}

			if (hide)
			{
				Hide();
			}
		}

		/// <summary>
		/// Checks every tracked item and hides only those whose options are open.
		/// </summary>
		private void hideOpenOptions()
		{
			foreach (var item in items)
			{
				if (item.IsOptionsShowing)
				{
					item.HideOptions();
				}
			}
		}

		private void onFoodClicked(FoodOrder order, bool added)
		{
			setResult(Result.AddOrder, order, added);
		}

		private void onBackButtonClicked()
		{
			setResult(Result.Back);
		}

		private void onCheckButtonClicked()
		{
			setResult(Result.OpenCheck);
		}

		private void onContinueButtonClicked()
		{
			setResult(Result.ContinueOrdering);
		}

		void Start()
		{
			continueButton.onClick.AddListener(onContinueButtonClicked);
			checkButton.onClick.AddListener(onCheckButtonClicked);
			backButton.onClick.AddListener(onBackButtonClicked);
			// Tapping the area outside the page acts the same as Back.
			closeAreaButton.onClick.AddListener(onBackButtonClicked);
		}

		/// <summary>
		/// Color.Lerp from transparent white at t=0 to opaque white at t=1; here ValueChange is
		/// given 1 then 0, the reverse of AfterShow, so the backdrop fades out.
		/// </summary>
		public override void BeforeHide()
		{
			ValueChange(1, 0, 0.15f, delegate(float t)
			{
				blurredArea.color = Color.Lerp(new Color(1f, 1f, 1f, 0f), Color.white, t);
			});
		}

		public override void AfterShow()
		{
			ValueChange(0, 1, 0.15f, delegate (float t)
			{
				blurredArea.color = Color.Lerp(new Color(1f, 1f, 1f, 0f), Color.white, t);
			});
		}
	}
}
