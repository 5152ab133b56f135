// The start's prefabs of the account popups (log in, create account, profile, forgot password, change email and
// password, contact us, win registration): their warnings hold the prefab's text and wait hidden until the popup's
// checks show them, and the app-store bonus panel waits hidden until the popup finds it due.
using System;
using System.Collections.Generic;
using System.Reflection;
using SyreRia;
using UnityEngine;
using UnityEngine.UI;

static class AccountPrefabs
{
    static readonly Dictionary<string, string> Warnings = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase)
    {
        { "EmailError", "Please enter a valid email address." },
        { "PasswordError", "The password must be at least 3 characters long." },
        { "PasswordOldError", "The current password must be at least 3 characters long." },
        { "PasswordMatchError", "The passwords do not match." },
        { "ToggleError", "Please agree to the Terms & Conditions." },
        { "DetailError", "Please tell us more (at least 10 characters)." },
        { "PrizeDeliveryInfoText", "Prizes are shipped within 4 to 6 weeks of the claim." },
        { "AppStoreBonusPanel", null }
    };

    public static void Register(Mode mode)
    {
        foreach (string folder in new[] { "Prefabs/Popups/", "Prefabs/PopupsLandscape/" })
        {
            string variant = Prefabs.Variant(mode, folder);
            Popup(folder + "LoginPopup", typeof(LogInPopup));
            Popup(folder + "CreateAccountPopup", typeof(CreateAccountPopup).Assembly.GetType("SyreRia.CreateAccount" + variant + "Popup"));
            Popup(folder + "AccountPopup", typeof(AccountPopup));
            Popup(folder + "ForgotPasswordPopup", typeof(ForgotPasswordPopup));
            Popup(folder + "ChangeEmailPopup", typeof(ChangeEmailPopup));
            Popup(folder + "ChangePasswordPopup", typeof(ChangePasswordPopup));
            Popup(folder + "ContactUsSendPopup", typeof(ContactUsSendPopup));
            Popup(folder + "WinRegistrationPopup", typeof(WinRegisterPopup));
        }
    }

    static void Popup(string path, Type popup)
    {
        Resources.Register(path, () =>
        {
            GameObject go = Resources.Prefab(path, popup);
            Component component = go.GetComponent(popup);
            for (Type t = popup; t != typeof(AbstractPopup); t = t.BaseType)
                foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    if (!Warnings.TryGetValue(f.Name, out string text)) continue;
                    object value = f.GetValue(component);
                    GameObject hidden = value as GameObject ?? ((Component)value).gameObject;
                    if (text != null) (value as Text ?? hidden.AddComponent<Text>()).text = text;
                    hidden.SetActive(false);
                }
            return go;
        });
    }
}
