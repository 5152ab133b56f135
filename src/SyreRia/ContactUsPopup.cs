/*
 * Presents a contact menu where each of six buttons maps to one Result value and ends the popup.
 * Start wires each button to its own click method, and each of those calls setResult, which passes
 * the result to the optional handler from Initialize and then hides the popup. The handler is read
 * only at click time, so Initialize can run before or after Start.
 */
using UnityEngine;
using UnityEngine.UI;

namespace SyreRia
{
public class ContactUsPopup : AbstractPopup {
	public delegate void Handler( Result result );

	public enum Result{
		Close,
        GeneralQuestions,
        LostTokensOrRewardPoints,
        PrizeNotDelivered,
        GameCrash,
        Other
	}

	[SerializeField] Button closeButton;
	[SerializeField] Button generalButton;
    [SerializeField] Button lostButton;
    [SerializeField] Button prizeNotDeliveredButton;
    [SerializeField] Button gameCrashButton;
    [SerializeField] Button otherButton;
	
	Handler handler;

	public void Initialize(Handler handler = null){
		this.handler = handler;
	}

	void OnCloseButtonClicked(){
		setResult( Result.Close );
	}
	void OnGeneralButtonClicked(){
		setResult( Result.GeneralQuestions );
	}
	void OnLostButtonClicked(){
        setResult( Result.LostTokensOrRewardPoints );
	}
    void OnPrizeNotDeliveredButtonClicked()
    {
        setResult( Result.PrizeNotDelivered );
    }
    void OnGameCrashButtonClicked()
    {
        setResult( Result.GameCrash );
    }
	void OnOtherButtonClicked(){
		setResult (Result.Other);
	}

	/// <summary>
	/// With no handler the popup still hides and the choice is dropped.
	/// </summary>
	void setResult( Result result ) {
		if( handler != null ) {
			handler( result );
		}
		Hide();
	}

	protected override void Start(){
		closeButton.onClick.AddListener(OnCloseButtonClicked);
		generalButton.onClick.AddListener(OnGeneralButtonClicked);
		lostButton.onClick.AddListener(OnLostButtonClicked);
        prizeNotDeliveredButton.onClick.AddListener(OnPrizeNotDeliveredButtonClicked);
        gameCrashButton.onClick.AddListener(OnGameCrashButtonClicked);
		otherButton.onClick.AddListener(OnOtherButtonClicked);
	}
}
}
