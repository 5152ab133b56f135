using UnityEngine;

/// <summary>
/// Scales the tables' root so the table fits screens narrower than the aspect ratio it was laid out for.
/// </summary>
public class ScaleByAspectRatio : MonoBehaviour
{
    [SerializeField]
    private float referenceWidth = 1080f;
    [SerializeField]
    private float referenceHeight = 1920f;

    public void Initialize()
    {
        float referenceAspect = referenceWidth / referenceHeight;
        float aspect = (float)Screen.width / (float)Screen.height;

        transform.localScale = Vector3.one * Mathf.Min(1f, aspect / referenceAspect);
    }
}
