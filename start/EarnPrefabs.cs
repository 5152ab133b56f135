// The start's prefabs of earning: the earn menu, the ad, survey, app-store and credits popups whose content differs from
// the filled one (objects nested in their panels, objects that wait hidden until the code shows them, the prefab's own
// texts).
using System;
using System.Linq;
using SyreRia;
using UnityEngine;
using UnityEngine.UI;

static class EarnPrefabs
{
    public static void Register(Mode mode)
    {
        foreach (string folder in new[] { "Prefabs/Popups/", "Prefabs/PopupsLandscape/" })
        {
            Prefabs.Variant(folder + "EarnTokensPopup", "EarnTokens" + Prefabs.Variant(mode, folder) + "Popup", go =>
            {
                Nest(go, "viewOfferObject", "viewOfferEarnItem");
                Nest(go, "surveyObject", "surveyItem");
                Nest(go, "surveyContainer", "surveyItem");
                Nest(go, "foodOrderObject", "foodOrderItem");
                Nest(go, "appStoreObject", "appStoreItem", "appStoreLogo", "playStoreLogo");
            });
            foreach (Type ad in new[] { typeof(WatchEarnAdPopup), typeof(InterstitialAdPopup), typeof(PregameAdPopup), typeof(IngameAdPopup) })
                Prefabs.Customize(folder + ad.Name, ad, go =>
                {
                    Nest(go, "videoContent", "videoButton", "mediaPlayerObject", "clickTroughGameObject");
                    Nest(go, "clickTroughGameObject", "clickTroughEarnItem");
                    Nest(go, "webContainer", "webCloseButton", "loaderImage");
                    Nest(go, "claimCountDown", "durationText");
                    Nest(go, "claimButton", "claimEarnView");
                    Nest(go, "skipCountDownObject", "skipText");
                    Hide(go, "webContainer", "loaderImage");
                });
            Prefabs.Customize(folder + "PostalCodeInputPopup", typeof(PostalCodeInputPopup), go =>
                Hide(go, Label(go, "emptyFieldObject", "Please enter your postal code.")));
            Prefabs.Customize(folder + "AppStorePromoPopup", typeof(AppStorePromoPopup), go =>
                Hide(go, Label(go, "emailInputErrorObj", "Please enter a valid email address.")));
            Prefabs.Customize(folder + "AppStoreClaimBonusPopup", typeof(AppStoreClaimBonusPopup), go =>
            {
                Nest(go, "codeInputContentObj", "codeInputField", "submitButton", "appNotInstalledButton", "codeInputFieldErrorObj");
                Nest(go, "claimedContentObj", "continueButton");
                Hide(go, Label(go, "codeInputFieldErrorObj", "Please enter your bonus code."), "claimedContentObj");
            });
            Prefabs.Customize(folder + "EarnCreditsPopup", typeof(EarnCreditsPopup), go => Nest(go, "FoodOrderingContent", "CreditsText", "RewardsText"));
        }
    }

    /// <summary>Moves the named children of the prefab under its child <paramref name="parent"/> (when it has them).</summary>
    static void Nest(GameObject go, string parent, params string[] children)
    {
        GameObject panel = Find(go, parent);
        if (panel == null) return;
        foreach (string child in children)
        {
            GameObject c = Find(go, child);
            if (c != null) c.transform.SetParent(panel.transform, false);
        }
    }

    static void Hide(GameObject go, params string[] names)
    {
        foreach (string name in names)
        {
            GameObject child = Find(go, name);
            if (child != null) child.SetActive(false);
        }
    }

    /// <summary>Gives the prefab's object the text it holds; its name.</summary>
    static string Label(GameObject go, string name, string text)
    {
        Find(go, name).AddComponent<Text>().text = text;
        return name;
    }

    static GameObject Find(GameObject go, string name)
    {
        return go.GetComponentsInChildren<Transform>(true).Select(t => t.gameObject).FirstOrDefault(c => c.name == name);
    }
}
