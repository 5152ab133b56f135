using System;
using System.Collections;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The watch-and-earn video offer of the earn tokens popups: its button is enabled while an offer is available,
/// otherwise it shows the time until the next one.
/// </summary>
public class EarnOffer : MonoBehaviour
{
    #region Inspector

    [SerializeField]
    private Button watchButton;

    [SerializeField]
    private GameObject coolDownObject;

    [SerializeField]
    private Text coolDownText;

    #endregion


    #region Public Methods

    public void Initialize(bool videoOffersAvailable, int videoOfferCoolDownSeconds)
    {
        StopAllCoroutines();

        if (!videoOffersAvailable && videoOfferCoolDownSeconds > 0)
        {
            StartCoroutine(coolDown(videoOfferCoolDownSeconds));
        }
        else
        {
            setAvailable(videoOffersAvailable);
        }
    }

    #endregion


    #region Private Methods

    private void setAvailable(bool available)
    {
        watchButton.interactable = available;
        coolDownObject.SetActive(false);
    }

    private IEnumerator coolDown(int seconds)
    {
        watchButton.interactable = false;
        coolDownObject.SetActive(true);

        for (int left = seconds; left > 0; left--)
        {
            TimeSpan t = TimeSpan.FromSeconds(left);
            coolDownText.text = string.Format("{0}:{1:00}", Math.Floor(t.TotalMinutes), t.Seconds);
            yield return new WaitForSeconds(1);
        }

        setAvailable(true);
    }

    #endregion
}
