using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// A book whose leaves, the children Page00, Page01, ... that BookTextHandler fills, turn over on
/// the spine. page is the last leaf turned over: -1 is closed on the front cover and
/// totalPages - 1 is closed on the back cover, as FakeBookLocationSetter reads it. PageTurn and
/// FakeBookControl send TurnPage, TurnToPage and CloseBook upwards to it.
/// </summary>
public class Book : MonoBehaviour
{
    /// <summary>
    /// The last leaf turned over, from -1 (closed on the front) to totalPages - 1 (closed on the
    /// back).
    /// </summary>
    public int page = -1;

    /// <summary>
    /// The number of leaves. Left at 0, it is the number of Page children found.
    /// </summary>
    public int totalPages;

    /// <summary>
    /// How fast a leaf turns, in degrees per second.
    /// </summary>
    private const float TurnSpeed = 540f;

    /// <summary>
    /// The leaves turn about their own forward axis, which runs along the spine.
    /// </summary>
    private static readonly Vector3 SpineAxis = Vector3.forward;

    private List<Transform> Leaves;
    private List<Quaternion> ClosedRotations;
    private List<float> Angles;

    void Awake()
    {
        FindLeaves();
    }

    // Start is called before the first frame update
    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {
        if (Leaves == null)
        {
            return;
        }

        // Each leaf moves towards lying on the back (turned over) or on the front.
        for (int i = 0; i < Leaves.Count; i++)
        {
            float target = i <= page ? 180f : 0f;
            if (Angles[i] == target)
            {
                continue;
            }

            float step = TurnSpeed * Time.deltaTime;
            if (Mathf.Abs(target - Angles[i]) <= step)
            {
                Angles[i] = target;
            }
            else
            {
                Angles[i] += target > Angles[i] ? step : -step;
            }
            ApplyAngle(i);
        }
    }

    /// <summary>
    /// Turns one leaf forward (1) or back (-1); the book stops at its covers.
    /// </summary>
    /// <param name="direction">1 to turn forward, -1 to turn back</param>
    public void TurnPage(int direction)
    {
        SetPage(page + direction);
    }

    /// <summary>
    /// Opens the book at a page, as the contents do.
    /// </summary>
    /// <param name="newPage">The last leaf to be turned over</param>
    public void TurnToPage(int newPage)
    {
        SetPage(newPage);
    }

    /// <summary>
    /// Closes the book on its front cover at once, with no turning.
    /// </summary>
    public void CloseBook()
    {
        SetPage(-1);

        for (int i = 0; i < Leaves.Count; i++)
        {
            Angles[i] = 0f;
            ApplyAngle(i);
        }
    }

    /// <summary>
    /// page is set at once, so FakeBookLocationSetter sees the new page straight after the
    /// message; the leaves follow in Update.
    /// </summary>
    private void SetPage(int newPage)
    {
        // The messages can arrive before Awake has run, when the book is on a parent that is
        // enabled later.
        if (Leaves == null)
        {
            FindLeaves();
        }

        page = Mathf.Clamp(newPage, -1, totalPages - 1);
    }

    /// <summary>
    /// Collects the Page children in name order, with the rotations they have while closed.
    /// </summary>
    private void FindLeaves()
    {
        Leaves = new List<Transform>();
        foreach (Transform child in transform)
        {
            if (child.name.StartsWith("Page"))
            {
                Leaves.Add(child);
            }
        }
        Leaves.Sort((a, b) => string.CompareOrdinal(a.name, b.name));

        ClosedRotations = new List<Quaternion>();
        Angles = new List<float>();
        foreach (Transform leaf in Leaves)
        {
            ClosedRotations.Add(leaf.localRotation);
            Angles.Add(0f);
        }

        if (totalPages <= 0)
        {
            totalPages = Leaves.Count;
        }
    }

    private void ApplyAngle(int leaf)
    {
        Leaves[leaf].localRotation = ClosedRotations[leaf] * Quaternion.AngleAxis(-Angles[leaf], SpineAxis);
    }
}
