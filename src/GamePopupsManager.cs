using UnityEngine;

/// <summary>
/// Shows the game's own popups (the table rules) in the game's popups container.
/// </summary>
public class GamePopupsManager : MonoBehaviour
{
    private const string TABLE_RULES_POPUP_PREFAB = "TableRulesPopup";

    private Transform popupsContainer;
    private GameResources gameResources;

    private TableRulesPopup tableRulesPopup;

    public void Initialize(Transform popupsContainer, GameResources gameResources)
    {
        this.popupsContainer = popupsContainer;
        this.gameResources = gameResources;
    }

    public void Clear()
    {
        if (tableRulesPopup != null)
        {
            Destroy(tableRulesPopup.gameObject);
        }
        tableRulesPopup = null;
    }

    public void ShowTableRulesPopup(TableRulesPopup.Handler handler)
    {
        Clear();

        tableRulesPopup = Instantiate(gameResources.GetPrefabByName<TableRulesPopup>(TABLE_RULES_POPUP_PREFAB));
        tableRulesPopup.transform.SetParent(popupsContainer, false);
        tableRulesPopup.Initialize(handler);
    }
}
