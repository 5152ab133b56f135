// The start's prefabs of the rewards center: the popups' references to other prefabs that the code loads itself when
// they are empty, and the parts that wait hidden until the code shows them. Every other rewards center path is the engine
// stand-in's convention (start/Prefabs.cs names those whose class differs from the path).
using System;
using System.Reflection;
using SyreRia;
using UnityEngine;
using UnityEngine.UI;

static class RewardsPrefabs
{
    const string Portrait = "Prefabs/RewardCenter/", Landscape = "Prefabs/RewardCenterLandscape/";

    public static void Register(Mode mode)
    {
        string[] skillQuestion = { "-skillQuestionAcceptPopup", "-skillQuestionAnswerPopup", "backButton" };
        Prefab("Prefabs/Popups/RewardCenterPopup", typeof(RewardCenterPopup), null, skillQuestion);
        Prefab("Prefabs/PopupsLandscape/RewardCenterPopup", typeof(RewardCenterLandscapePopup), go =>
        {
            var popup = go.GetComponent<RewardCenterLandscapePopup>();
            GameObject menu = Scenes.Child(go, "menuOpened", false);
            Scenes.Set(popup, "menuOpened", menu);
            foreach (string button in new[] { "closeMenuButton", "prizeClaimsButton", "contactUsButton" })
                Scenes.Set(popup, button, Scenes.Child(menu, button).AddComponent<Button>());
        }, skillQuestion);
        foreach (string folder in new[] { Portrait, Landscape })
        {
            Prefab(folder + "RCRewardInfoView", typeof(RCRewardInfoView), InfoView);
            Prefab(folder + "RCRewardClaimPopup", typeof(RCRewardClaimPopup), null, "-rewardInfoView");
            Prefab(folder + "RCPrizeDrawingRewardClaimPopup", typeof(RCPrizeDrawingRewardClaimPopup), null, "-rewardInfoView");
            Prefab(folder + "RCMemberInfoPopup", typeof(RCMemberInfoPopup), MemberInfo, "-rewardInfoView", "nameContainer", "addressContainer", "phoneContainer", "errorMessage");
            Prefab(folder + "RCMemberNameInfoPopup", typeof(RCMemberNameInfoPopup), null, "-rewardInfoView", "errorMessage");
            Prefab(folder + "RCNeedMoreTokensPopup", typeof(RCNeedTokensPopup), null, "foodOfferGameObject", "foodOrderButton");
            Prefab(folder + "RCCreateAccountPopup", typeof(RCCreateAccountPopup), null, "emailError", "passwordError", "passwordMatchError");
            Prefab(folder + "RCLoginPopup", typeof(RCLoginPopup), null, "emailError");
            Prefab(folder + "RCForgotPasswordPopup", typeof(RCForgotPasswordPopup), null, "EmailError");
            Prefab(folder + "RCContactUsSendPopup", typeof(RCContactUsSendPopup), null, "emailError", "detailError");
            Prefab(folder + "RCPrizeClaimStatusPopup", typeof(RCPrizeClaimStatusPopup), null, "emptyClaimsMessage", "error");
        }
        if (mode == Mode.Airport) Prefab(Portrait + "RCClaimCompletePopup", typeof(RCPrizeClaimCompleteAirportPopup), null, "-rewardInfoView", "appStorePanelContainer");
        else Prefab(Portrait + "RCClaimCompletePopup", typeof(RCPrizeClaimCompleteStorePopup), null, "-rewardInfoView");
        Prefab(Landscape + "RCClaimCompletePopup", typeof(RCPrizeClaimCompleteStoreLandscapePopup), go =>
        {
            var popup = go.GetComponent<RCPrizeClaimCompleteStoreLandscapePopup>();
            GameObject info = Scenes.Child(go, "infoContentRoot");
            Scenes.Set(popup, "infoContentRoot", info.transform);
            GameObject drawing = Scenes.Child(info, "prizeDrawingInfoView");
            Scenes.Set(popup, "prizeDrawingInfoView", drawing.AddComponent<RCRewardInfoView>());
            InfoView(drawing);
            Scenes.Set(popup, "rewardDetailRoot", Scenes.Child(info, "rewardDetailRoot").transform);
        }, "-rewardInfoView", "prizeDrawingInfoView", "prizeDrawingDateText", "descriptionObject", "shipToHomeDescriptionObject");
        Prefab(Landscape + "RCRewardItem", typeof(RCRewardItemLandscape), null, "clockObject");
    }

    /// <summary>A reward's view: the name and the about text sized by their layout elements.</summary>
    static void InfoView(GameObject go)
    {
        var view = go.GetComponent<RCRewardInfoView>();
        GameObject name = Scenes.Child(go, "nameText");
        Scenes.Set(view, "nameText", name.AddComponent<Text>());
        name.AddComponent<LayoutElement>();
        GameObject about = Scenes.Child(go, "aboutGameObject");
        Scenes.Set(view, "aboutGameObject", about);
        about.AddComponent<LayoutElement>();
    }

    /// <summary>The member info form: each container holds its fields.</summary>
    static void MemberInfo(GameObject go)
    {
        var popup = go.GetComponent<RCMemberInfoPopup>();
        foreach (string[] container in new[]
        {
            new[] { "nameContainer", "nameField" },
            new[] { "addressContainer", "address1Field", "address2Field", "cityField", "stateField", "zipCodeField", "countryField" },
            new[] { "phoneContainer", "phoneField" }
        })
        {
            GameObject parent = Scenes.Child(go, container[0]);
            Scenes.Set(popup, container[0], parent);
            for (int i = 1; i < container.Length; i++) Scenes.Set(popup, container[i], Scenes.Child(parent, container[i]).AddComponent<InputField>());
        }
    }

    /// <summary>A prefab carrying <paramref name="behaviour"/>: <paramref name="content"/> sets what the filled prefab
    /// would not hold; of <paramref name="fields"/>, those written "-name" stay empty and the others start hidden.</summary>
    static void Prefab(string path, Type behaviour, Action<GameObject> content, params string[] fields)
    {
        Resources.Register(path, () =>
        {
            GameObject go = null;
            Component c = null;
            Player.Build(() =>
            {
                go = new GameObject(path.Substring(path.LastIndexOf('/') + 1));
                c = go.AddComponent(behaviour);
                foreach (string f in fields)
                    if (f.StartsWith("-")) Player.LeaveEmpty(c, f.Substring(1));
                content?.Invoke(go);
            });
            foreach (string f in fields)
            {
                object part = Field(behaviour, f).GetValue(c);
                (part as GameObject ?? (part as Component)?.gameObject)?.SetActive(false);
            }
            return go;
        });
    }

    static FieldInfo Field(Type type, string name)
    {
        for (Type t = type; t != null; t = t.BaseType)
        {
            FieldInfo f = t.GetField(name.TrimStart('-'), BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly);
            if (f != null) return f;
        }
        throw new MissingFieldException(type.Name, name);
    }
}
