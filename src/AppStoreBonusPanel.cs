/*
 * Shows a code in a text label and calls an optional handler when the panel button is clicked;
 * Initialize supplies both, Start wires the button, and a click with no handler does nothing.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;
using SyreRia;

public class AppStoreBonusPanel : MonoBehaviour {

	public delegate void Handler();

	private Handler handler;

	[SerializeField]
	private Text codeText;

	[SerializeField]
	private Button panelButton;

	private string code;

	public AppStoreBonusPanel() {
	}

	public void Initialize(string code, AppStoreBonusPanel.Handler handler) {
		this.code = code;
		this.handler = handler;

		codeText.text = code;
	}

	private void onPanelButtonClicked() {
		if (handler != null) {
			handler();
		}
	}

	void Start() {
		panelButton.onClick.AddListener(onPanelButtonClicked);
	}
}
