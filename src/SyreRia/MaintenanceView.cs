/*
 * When GALROREL.I.IsStore is true, Awake shows the background and alert popup for the current
 * orientation and hides the other pair. The menu button navigates home.
 */
using SyreRia;
using UnityEngine;
using UnityEngine.UI;
 
namespace SyreRia
{
public class MaintenanceView : MonoBehaviour
{
    [SerializeField]
    private Text messageText;
 
    [SerializeField]
    private GameObject landscapeBg;
 
    [SerializeField]
    private GameObject portraitBg;
 
    [SerializeField]
    private GameObject landscapeAlertPopup;
 
    [SerializeField]
    private GameObject portraitAlertPopup;
 
 
    public void onMenuButtonClicked()
    {
        // Passes false here, whereas TopToolBar's home button passes true.
        GALROREL.I.Flo.NavigateHome(false);
    }
 
    private void Awake()
    {
        if(GALROREL.I.IsStore == true)
        {
            // Orientations other than Landscape and Portrait, and non-store runs, leave all four
            // objects as they were authored.
            switch (GALROREL.I.Screens.CurrentOrientation)
            {
                case ScreenService.Orientation.Landscape:
                    landscapeBg.SetActive(true);
                    portraitBg.SetActive(false);
                    landscapeAlertPopup.SetActive(true);
                    portraitAlertPopup.SetActive(false);
                    break;
                case ScreenService.Orientation.Portrait:
                    landscapeBg.SetActive(false);
                    portraitBg.SetActive(true);
                    landscapeAlertPopup.SetActive(false);
                    portraitAlertPopup.SetActive(true);
                    break;
            }
        }
    }
 
    void Start()
    {
    }
}
}
