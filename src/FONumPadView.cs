/*
 * Runs a four-digit numeric keypad. Each digit button appends its character to a pending string
 * and fills the next indicator circle, and the delete button removes the last character. When the
 * fourth digit lands, the string goes once to the handler given to Initialize. Clear resets the
 * string, the counter and every circle on the next frame, then shakes the circle row. The counter
 * field is shared by addSymbol and removeSymbol: they keep it equal to the string's length and use
 * it as the index of the circle to change.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using SyreRia;

public class FONumPadView : MonoBehaviour
{
    public delegate void Handler(string enteredString);

    [SerializeField]
    private Button button0;

    [SerializeField]
    private Button button1;

    [SerializeField]
    private Button button2;

    [SerializeField]
    private Button button3;

    [SerializeField]
    private Button button4;

    [SerializeField]
    private Button button5;

    [SerializeField]
    private Button button6;

    [SerializeField]
    private Button button7;

    [SerializeField]
    private Button button8;

    [SerializeField]
    private Button button9;

    [SerializeField]
    private Button deleteButton;

    [SerializeField]
    private GameObject delete;

    [SerializeField]
    private RectTransform circlesContainer;

    [SerializeField]
    private List<FONumPadCircleItem> circles;

    /// <summary>
    /// Number of digits entered, from 0 to 4, and the index of the next circle to fill, so a
    /// non-null circles list needs at least four items.
    /// </summary>
    private int counter;

    private string enteredString;
    private Handler handler;

    public void Initialize(Handler handler)
    {
        this.handler = handler;
    }

    public void Clear()
    {
        StartCoroutine(clear());
    }

    /// <summary>
    /// Waits one frame before resetting, so a Clear called from the handler inside addSymbol takes
    /// effect only after that call returns, and the fourth circle shows filled for at least a
    /// frame.
    /// </summary>
    private IEnumerator clear()
    {
        yield return null;

        counter = 0;
        enteredString = string.Empty;
        delete.SetActive(false);

        if(circles != null)
        {
            foreach(FONumPadCircleItem item in circles)
            {
                item.SetSelected(false);
            }
        }

        StartCoroutine(shake(circlesContainer, 5, 8, .4f));
    }

    private void addSymbol(string symbol)
    {
        // Digits past the fourth are ignored until a delete or Clear lowers the counter.
        if(counter < 4)
        {
            if(circles != null)
            {
                circles[counter].SetSelected(true);
            }

            counter++;
            delete.SetActive(true);
            enteredString += symbol;

            // The handler fires only on the step from three to four digits; deleting and
            // re-entering the last digit fires it again with the new string.
            if (counter == 4)
            {
                if(handler != null)
                {
                    handler(enteredString);
                }
            }
        }
    }

    private void removeSymbol()
    {
        if(counter > 0)
        {
            counter--;
            enteredString = enteredString.Remove(enteredString.Length - 1);

            if (circles != null)
            {
                circles[counter].SetSelected(false);
            }

            if (counter == 0)
            {
                delete.SetActive(false);
            }
        }
    }

    private void onButton0Clicked()
    {
        addSymbol("0");
    }

    private void onButton1Clicked()
    {
        addSymbol("1");
    }

    private void onButton2Clicked()
    {
        addSymbol("2");
    }

    private void onButton3Clicked()
    {
        addSymbol("3");
    }

    private void onButton4Clicked()
    {
        addSymbol("4");
    }

    private void onButton5Clicked()
    {
        addSymbol("5");
    }

    private void onButton6Clicked()
    {
        addSymbol("6");
    }

    private void onButton7Clicked()
    {
        addSymbol("7");
    }

    private void onButton8Clicked()
    {
        addSymbol("8");
    }

    private void onButton9Clicked()
    {
        addSymbol("9");
    }

    private void onDeleteButtonClicked()
    {
        removeSymbol();
    }

    /// <summary>
    /// Moves obj sideways in shakeCount + 1 passes of time / shakeCount seconds each, flipping
    /// direction after every pass. With clear's values (5, 8, 0.4) each pass lasts 0.05 s, and the
    /// integer step is 2, then -4, 4 and so on through pass 6, then -2 in pass 7 and 2 in pass 8.
    /// Each frame adds the step scaled by the elapsed fraction of the pass, so the distance covered
    /// depends on the frame rate.
    /// </summary>
    private IEnumerator shake(RectTransform obj, int delta, int shakeCount, float time)
    {
        float eachMoveTime = time / shakeCount;
        float t = 0;

        int counter = 0;
        int shakeDelta = delta;

        Vector2 initialPosition = obj.anchoredPosition;

        while (counter <= shakeCount)
        {
            t = 0;

            // Halving in the first and second-to-last passes gives smaller opening and closing
            // swings; integer division rounds toward zero.
            if (counter == 0 || counter == shakeCount - 1)
            {
                shakeDelta /= 2;
            }

            while (t < eachMoveTime)
            {
                t += Time.deltaTime;

                obj.anchoredPosition += new Vector2(shakeDelta * (Mathf.Clamp(t, 0, eachMoveTime) / eachMoveTime), 0);

                yield return null;
            }

            shakeDelta = -1 * shakeDelta;

            // Undoes the first-pass halving so the middle passes use the full delta.
            shakeDelta = counter == 0 ? shakeDelta * 2 : shakeDelta;

            counter++;
        }

        // Restoring the saved position removes whatever offset the frame-dependent steps left.
        obj.anchoredPosition = initialPosition;
    }

    /// <summary>
    /// Listeners are wired here, not in Initialize, so taps register even without a handler; then a
    /// fourth digit only fills the last circle.
    /// </summary>
    private void Start()
    {
        button0.onClick.AddListener(delegate () { onButton0Clicked(); });
        button1.onClick.AddListener(delegate () { onButton1Clicked(); });
        button2.onClick.AddListener(delegate () { onButton2Clicked(); });
        button3.onClick.AddListener(delegate () { onButton3Clicked(); });
        button4.onClick.AddListener(delegate () { onButton4Clicked(); });
        button5.onClick.AddListener(delegate () { onButton5Clicked(); });
        button6.onClick.AddListener(delegate () { onButton6Clicked(); });
        button7.onClick.AddListener(delegate () { onButton7Clicked(); });
        button8.onClick.AddListener(delegate () { onButton8Clicked(); });
        button9.onClick.AddListener(delegate () { onButton9Clicked(); });

        deleteButton.onClick.AddListener(delegate () { onDeleteButtonClicked(); });
    }

    private void Update()
    {

    }
}
