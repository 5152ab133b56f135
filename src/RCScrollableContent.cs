/*
 * Pages a horizontal strip of reward items, three per page, with one selectable indicator per page
 * under paginationRoot. Initialize resets the content and builds the indicators. Clicking an
 * indicator or finishing a drag picks a new selectedPageIndex, deselects the old indicator,
 * selects the new one and starts an animation coroutine. During a drag contentRoot follows the
 * pointer, and on release the page changes by one only if the last stretch of the swipe is longer
 * than threshold. First and last pages are reached by animating anchoredPosition, middle pages by
 * shifting world position by their middle item's world x.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.EventSystems;

public class RCScrollableContent : MonoBehaviour, IBeginDragHandler, IDragHandler, IEndDragHandler
{
    [SerializeField]                     private TwoSprite               paginationItemPrefab;

    [SerializeField]                     private RectTransform           contentRoot;
    [SerializeField]                     private Transform               paginationRoot;
                                         private List<MonoBehaviour>     rewardItems;
                                         private List<TwoSprite>         paginationItems;

                                         private int                     selectedPageIndex;
                                         private int                     pagesCount;
                                         /// <summary>
                                         /// Pointer position where the current drag direction
                                         /// began; OnEndDrag measures the swipe from here.
                                         /// </summary>
                                         private Vector3                 lastMousePosition;
                                         private Vector3                 currentMousePosition;
                                         /// <summary>
                                         /// Minimum horizontal distance, in screen pixels, a swipe
                                         /// must cover to change page.
                                         /// </summary>
                                         private float                   threshold = 20f;
                                         /// <summary>
                                         /// Holds the per-event pointer delta while dragging, and
                                         /// the distance since the last direction change once the
                                         /// drag ends.
                                         /// </summary>
                                         private float                   deltaX;
                                         private bool                    isDragging;
                                         private bool                    isDraggingRight;

    public void Initialize(List<MonoBehaviour> rewardItems)
    {
        this.rewardItems        = rewardItems;
        this.selectedPageIndex  = 0;
        // Returns the content to its start so the first page shows.
        this.contentRoot.anchoredPosition = Vector2.zero;
        this.createPagination(rewardItems.Count);
    }

    private TwoSprite createPaginationItem()
    {
        TwoSprite paginationItem = Instantiate(this.paginationItemPrefab);
        paginationItem.transform.SetParent(this.paginationRoot, false);
        paginationItem.SetClickAction(this.paginationItemClickHandler);
        return paginationItem;
    }

    private void createPagination(int rewardsCount)
    {
        // Pages are count / 3 rounded up: 7 items give 7/3 = 2, and the remainder 1 adds a third
        // page; zero items give zero pages.
        this.pagesCount = rewardsCount/3;

        if(rewardsCount % 3 != 0)
            this.pagesCount++;

        // Destroys indicators from an earlier call so repeated Initialize calls don't stack them.
        this.ClearPagination();

        for(int i = 0; i < this.pagesCount; i++)
        {
            var paginationItem = this.createPaginationItem();
            this.paginationItems.Add(paginationItem);
        }

        // With no pages, no indicator is marked selected.
        if(this.paginationItems.Count > 0)
            this.paginationItems[0].SetSelected(true);
    }

    private void initializePrefabs()
    {
        // Falls back to a Resources prefab when none is assigned in the inspector.
        if (this.paginationItemPrefab == null)
            this.paginationItemPrefab = Resources.Load<TwoSprite>("Prefabs/RewardCenterLandscape/RCPaginationItem");
    }

    public void ClearPagination()
    {
        if (this.paginationItems != null)
        {
            foreach(var pagination in this.paginationItems)
            {
                 Destroy(pagination.gameObject);
            }

            this.paginationItems.Clear();
        }
    }

    private void paginationItemClickHandler(object sender, EventArgs e)
    {
        // The sender is the clicked indicator, so its position in the list is the page index.
        int activeIndex = this.paginationItems.IndexOf((TwoSprite)sender);

        this.paginationItems[selectedPageIndex].SetSelected(false);
        selectedPageIndex = activeIndex;

        // First and last pages snap to the content's edges through anchored position; other pages
        // line up on their middle item.
        if (selectedPageIndex == 0 || selectedPageIndex == pagesCount - 1)
        {
            StartCoroutine(this.MoveAndSetContentRootPosition(this.contentRoot, 0.25f, selectedPageIndex));
        }
        else
        {
            // Page p's middle item is rewardItems[p*3+1], so page 2 uses item 7; contentRoot moves
            // left by that item's current world x.
            StartCoroutine(MoveTo(contentRoot, new Vector3(this.contentRoot.position.x - rewardItems[selectedPageIndex * 3 + 1].transform.position.x, this.contentRoot.position.y, this.contentRoot.position.z), 0.25f));
        }

        this.paginationItems[selectedPageIndex].SetSelected(true);
    }

    public void OnBeginDrag(PointerEventData eventData)
    {
        this.deltaX = 0;
        lastMousePosition = Input.mousePosition;
        currentMousePosition = Input.mousePosition;
        isDragging = true;
    }

    public void OnDrag(PointerEventData eventData)
    {
        // Pointer movement since the previous drag event.
        deltaX = Input.mousePosition.x - currentMousePosition.x;

        // A zero delta falls to the else branch and counts as leftward. Each direction flip
        // restarts lastMousePosition, so OnEndDrag only counts the final stretch.
        if (deltaX > 0)
        {
            if (!isDraggingRight)
            {
                isDraggingRight = true;
                lastMousePosition = Input.mousePosition;
            }
        }
        else
        {
            if (isDraggingRight)
            {
                isDraggingRight = false;
                lastMousePosition = Input.mousePosition;
            }
        }

        // Follows the pointer horizontally and pins y to 0.
        contentRoot.anchoredPosition = new Vector2(contentRoot.anchoredPosition.x + deltaX, 0);
        currentMousePosition = Input.mousePosition;
        isDragging = true;
    }

    public void OnEndDrag(PointerEventData eventData)
    {
        // If the pointer started moving left at x 500 and is released at 460, deltaX is -40.
        deltaX = Input.mousePosition.x - lastMousePosition.x;

        // Short swipes are zeroed, so neither branch below changes the page.
        if (Mathf.Abs(deltaX) < threshold)
        {
            deltaX = 0;
        }

        paginationItems[selectedPageIndex].SetSelected(false);

        // A leftward swipe advances one page and holds at the last page; a rightward one goes back
        // one and holds at 0. With threshold 20, the -40 swipe above moves from page 1 to page 2.
        if (deltaX < -threshold * 1 && selectedPageIndex < pagesCount)
        {
            if (selectedPageIndex == pagesCount - 1)
            {
                selectedPageIndex = selectedPageIndex;
            }
            else
            {
                selectedPageIndex = selectedPageIndex + 1;
            }
        }
        else
        {
            if (deltaX > threshold && selectedPageIndex >= 0)
            {
                if (selectedPageIndex == 0)
                {
                    selectedPageIndex = 0;
                }
                else
                {
                    selectedPageIndex = selectedPageIndex - 1;
                }
            }
        }

        if (selectedPageIndex == 0 || selectedPageIndex == pagesCount - 1)
        {
            StartCoroutine(this.MoveAndSetContentRootPosition(this.contentRoot, 0.25f, selectedPageIndex));
        }
        else
        {
            StartCoroutine(MoveTo(contentRoot, new Vector3(this.contentRoot.position.x - rewardItems[selectedPageIndex * 3 + 1].transform.position.x, this.contentRoot.position.y, this.contentRoot.position.z), 0.25f));
        }

        paginationItems[selectedPageIndex].SetSelected(true);

        isDragging = false;
    }

    IEnumerator MoveAndSetContentRootPosition(RectTransform obj, float time, int selectedPageIndex)
    {
        // Page 0 moves the anchored x to 0.
        if(selectedPageIndex == 0)
            yield return StartCoroutine(this.UIMoveTo(obj,
                                                      new Vector2(0, this.contentRoot.anchoredPosition.y),
                                                      time));
        // The last page moves x to minus the content width; pagesCount > 1 stops a single page
        // from also running this second move after the first.
        if(this.pagesCount > 1 && selectedPageIndex == this.pagesCount - 1)
            yield return StartCoroutine(this.UIMoveTo(obj,
                                                      new Vector2(-1f*this.contentRoot.sizeDelta.x, this.contentRoot.anchoredPosition.y),
                                                      time));
    }

    /// <summary>
    /// Lerps world position over time seconds, one step per frame. Vector3.Lerp clamps past 1, and
    /// the final assignment lands exactly on the target, also when time is 0 or less.
    /// </summary>
    IEnumerator MoveTo(Transform obj, Vector3 to, float time)
    {
        float t = 0f;
        Vector3 start = obj.position;

        while (t < time)
        {
            t += Time.deltaTime;

            obj.position = Vector3.Lerp(start, to, t / time);

            yield return null;
        }

        obj.position = to;
    }

    /// <summary>
    /// Same as MoveTo, but for anchoredPosition.
    /// </summary>
    IEnumerator UIMoveTo(RectTransform obj, Vector2 to, float time)
    {
        float t = 0f;
        Vector2 start = obj.anchoredPosition;

        while (t < time)
        {
            t += Time.deltaTime;

            obj.anchoredPosition = Vector2.Lerp(start, to, t / time);

            yield return null;
        }

        obj.anchoredPosition = to;
    }

    /// <summary>
    /// Must run before Initialize, because createPagination adds to the list created here.
    /// </summary>
    private void Awake()
    {
        this.initializePrefabs();
        this.paginationItems    = new List<TwoSprite>();
    }
}
