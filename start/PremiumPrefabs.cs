// The start's jackpot wheel and premium parts: the wheel of the game scene, the leaderboard panel as its prefab lays it
// out, the leaderboard rows and the score popup (their words asset left empty), the score emoticons and the words the
// initials may not be.
using System;
using System.Reflection;
using SyreRia;
using UnityEngine;
using UnityEngine.UI;

static class PremiumPrefabs
{
    /// <summary>The words asset the row and the score popup leave empty, as their prefabs hold it: the code loads
    /// "Inappropriate Words".</summary>
    const string WordsAsset = "inappropriateWordsAsset";

    public static void Register(Mode mode)
    {
        Resources.Register("Prefabs/UI/LeaderboardItem", () =>
        {
            GameObject go = Resources.Prefab("Prefabs/UI/LeaderboardItem", typeof(LeaderboardScoreItem), WordsAsset);
            go.GetComponentInChildren<InputField>().gameObject.SetActive(false);
            return go;
        });
        for (int i = 0; i < 20; i++)
        {
            string name = "ScoreSubmitEmoticons_" + i;
            Resources.Register("Textures/Emoticons/ScoreSubmitEmoticons/" + name, () => Sprite.Create(new Texture2D(1, 1) { name = name }, new Rect(0f, 0f, 1f, 1f), new Vector2(0.5f, 0.5f)));
        }
        Resources.Register("Inappropriate Words", () => new TextAsset("ASS,FUK,SEX,KKK"));
        foreach (string folder in new[] { "Prefabs/Popups/", "Prefabs/PopupsLandscape/" })
            Resources.Register(folder + "ScoreSubmitPopup", () => Resources.Prefab(folder + "ScoreSubmitPopup", typeof(ScoreSubmitPopup), WordsAsset));
    }

    /// <summary>The wheel view, hidden until a spin is started: the wheel, its spin button and the amount won.</summary>
    public static void Wheel(JackpotGameController jackpot)
    {
        GameObject wheelView = Scenes.Child(jackpot.gameObject, "wheelView");
        Scenes.Set(jackpot, "wheelView", wheelView);
        Under(jackpot, wheelView, "wheel", "spinButton", "winText");
    }

    /// <summary>The leaderboard panel: its content under the panel that Show and Hide switch, the name bubble hidden.</summary>
    public static LeaderboardPanel Leaderboard(GameObject canvas)
    {
        var board = Scenes.Child(canvas, "LeaderboardPanel").AddComponent<LeaderboardPanel>();
        GameObject panel = Scenes.Child(board.gameObject, "panel", false);
        Scenes.Set(board, "panel", panel);
        Under(board, panel, "topPanel", "submitGameObject", "leaderBoardPanel", "buttons");
        Under(board, Field(board, "topPanel").GetValue(board) as GameObject, "locationText");
        Under(board, Field(board, "submitGameObject").GetValue(board) as GameObject, "placeName", "venueName");
        Under(board, Field(board, "leaderBoardPanel").GetValue(board) as GameObject, "animationController", "playersViewContent");
        Under(board, Field(board, "buttons").GetValue(board) as GameObject, "playButton", "skipButton", "submitButton");
        Scenes.Set(board, "nameInitial", Scenes.Child(panel, "nameInitial", false));
        return board;
    }

    /// <summary>Gives these fields of <paramref name="c"/> their objects under <paramref name="parent"/>, as the prefab holds
    /// them.</summary>
    static void Under(Component c, GameObject parent, params string[] fields)
    {
        foreach (string name in fields)
        {
            Type type = Field(c, name).FieldType;
            GameObject go = Scenes.Child(parent, name);
            Scenes.Set(c, name, type == typeof(GameObject) ? go : type == typeof(Transform) ? go.transform : (object)go.AddComponent(type));
        }
    }

    static FieldInfo Field(Component c, string name)
    {
        return c.GetType().GetField(name, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
    }
}
