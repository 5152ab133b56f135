using UnityEngine;

/// <summary>
/// Lays out the active children of its transform in a row: each one Width + Offset further right
/// and ZOffset nearer than the one before (a negative Offset makes them overlap).
/// </summary>
public class HorizontalGroup : MonoBehaviour
{
    private float width;
    private float offset;
    private float zOffset;

    public float Width
    {
        get { return width; }
        set { width = value; }
    }

    public float Offset
    {
        get { return offset; }
        set { offset = value; }
    }

    public float ZOffset
    {
        get { return zOffset; }
        set { zOffset = value; }
    }

    public void UpdateGroup()
    {
        int index = 0;
        foreach (Transform child in transform)
        {
            if (!child.gameObject.activeSelf)
                continue;

            child.localPosition = new Vector3(index * (width + offset), 0f, index * zOffset);
            index++;
        }
    }
}
