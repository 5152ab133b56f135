using System;
using UnityEngine;
using UnityEngine.UI;

/// <summary>A clickable Image that shows one of two sprites: selected or not.</summary>
[RequireComponent(typeof(Image))]
[RequireComponent(typeof(Button))]
public class TwoSprite : MonoBehaviour
{
    [SerializeField]
    private Sprite selectedSprite;
    [SerializeField]
    private Sprite unselectedSprite;

    private EventHandler clickHandler;

    public void SetClickAction(EventHandler handler)
    {
        clickHandler = handler;
    }

    public void SetSelected(bool selected)
    {
        GetComponent<Image>().sprite = selected ? selectedSprite : unselectedSprite;
    }

    private void onClick()
    {
        if (clickHandler != null)
        {
            clickHandler(this, EventArgs.Empty);
        }
    }

    private void Awake()
    {
        GetComponent<Button>().onClick.AddListener(onClick);
    }
}
