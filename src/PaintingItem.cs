/*
 * A painting that can also put its clue texture on the fake painting copy kept by ItemHolder.
 */
using UnityEngine;

public class PaintingItem : BasePainting
{

    private Renderer FakeClueRenderer;

    private void Start()
    {
        var itemHolder = FindObjectOfType<ItemHolder>();
        FakeClueRenderer = itemHolder.fakeItems["fakePainting"].Go.transform.Find("Painting").GetComponent<Renderer>();
    }


    public void SetupFake()
    {
        SetupRenderer(FakeClueRenderer);
    }
}
