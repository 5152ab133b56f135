// The start's prefabs of the food order panel and its payment popups: the parts that the filled prefab would not hold
// as the code expects them (a button in its own container, labels the code colours or shows by state, the PIN pads'
// circles, the rows' option panels hidden). Every other food order path is the engine stand-in's convention: the class
// named like the path's last part.
using System;
using System.Collections.Generic;
using SyreRia;
using UnityEngine;
using UnityEngine.UI;

static class FoodPrefabs
{
    const string Pages = "Prefabs/FoodOrder/Pages/", Items = "Prefabs/FoodOrder/Items/";

    public static void Register(Mode mode)
    {
        Prefab(Pages + "FOCheckPage", typeof(FOCheckPage), go =>
        {
            GameObject container = Scenes.Child(go, "addToTab");
            Scenes.Set(go.GetComponent<FOCheckPage>(), "addToTabButton", Labelled(container, "addToTabButton", "Add to Tab"));
        });
        Prefab(Pages + "FOOrderCompletePage", typeof(FOOrderCompletePage), go =>
        {
            var page = go.GetComponent<FOOrderCompletePage>();
            foreach (string[] text in new[]
            {
                new[] { "keepPlaying", "Keep playing and enjoy your meal!" },
                new[] { "tabStarted", "Your tab has been started." },
                new[] { "pinCode", "Your PIN code is the last 4 digits of your card." },
                new[] { "addressRequest", "Enter your e-mail address to receive your receipt." },
                new[] { "addressRequestForTab", "Enter your e-mail address to receive your tab's receipt." },
                new[] { "creditView", "Credits earned" }
            })
                Scenes.Set(page, text[0], Label(go, text[0], text[1]));
            page.transform.Find("creditView").gameObject.SetActive(false);
        });
        Prefab("Prefabs/FoodOrder/Views/FOCheckInfoView", typeof(FOCheckInfoView),
            go => Scenes.Set(go.GetComponent<FOCheckInfoView>(), "closeYourTabButton", Labelled(go, "closeYourTabButton", "Close Your Tab")));
        foreach (string folder in new[] { "Prefabs/Popups/", "Prefabs/PopupsLandscape/" })
        {
            Prefab(folder + "EnterPinPopup", typeof(EnterPinPopup), go => PinPad(go.GetComponent<EnterPinPopup>()));
            Prefab(folder + "SetPinPopup", typeof(SetPinPopup), go => PinPad(go.GetComponent<SetPinPopup>()));
            foreach (string popup in new[] { "CreditCardTransactionPopup", "CanadianCreditCardTransactionPopup" })
                Prefab(folder + popup, typeof(CreditCardTransactionPopup), go =>
                {
                    var transaction = go.GetComponent<CreditCardTransactionPopup>();
                    Scenes.Set(transaction, "pending", Label(go, "pending", "Processing..."));
                    Scenes.Set(transaction, "swipeSuggestion", Label(go, "swipeSuggestion", "Please swipe your card"));
                });
        }
        foreach (Type row in new[] { typeof(FOSuggestionFoodItem), typeof(FOCheckFoodItem) })
            Prefabs.Customize(Items + row.Name, row, go => go.GetComponentInChildren<FOFoodOptionsView>(true).gameObject.SetActive(false));
        Resources.Register(Items + "FOSuggestionTextItem", () =>
        {
            var go = new GameObject("FOSuggestionTextItem");
            go.AddComponent<Text>().text = "You may also like";
            return go;
        });
    }

    /// <summary>The popup's PIN pad with its four circles, one for each digit typed.</summary>
    static void PinPad(Component popup)
    {
        GameObject pad = Scenes.Child(popup.gameObject, "fONumPadView");
        var circles = new List<FONumPadCircleItem>();
        for (int i = 1; i <= 4; i++) circles.Add(Scenes.Child(pad, "circle" + i).AddComponent<FONumPadCircleItem>());
        Scenes.Set(pad.AddComponent<FONumPadView>(), "circles", circles);
        Scenes.Set(popup, "fONumPadView", pad.GetComponent<FONumPadView>());
    }

    static GameObject Label(GameObject parent, string name, string text)
    {
        GameObject go = Scenes.Child(parent, name);
        go.AddComponent<Text>().text = text;
        return go;
    }

    /// <summary>A button with its label.</summary>
    static Button Labelled(GameObject parent, string name, string label)
    {
        GameObject go = Scenes.Child(parent, name);
        Scenes.Child(go, "label").AddComponent<Text>().text = label;
        return go.AddComponent<Button>();
    }

    /// <summary>A prefab carrying <paramref name="behaviour"/>, with <paramref name="content"/> set before the rest is
    /// filled.</summary>
    static void Prefab(string path, Type behaviour, Action<GameObject> content)
    {
        Resources.Register(path, () =>
        {
            var go = new GameObject(path.Substring(path.LastIndexOf('/') + 1));
            go.AddComponent(behaviour);
            content(go);
            return go;
        });
    }
}
