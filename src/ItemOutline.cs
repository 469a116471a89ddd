/*
 * Outlines an item according to the local player's distance and gaze. The outline is thin and dark
 * when the player is far, faint white inside a trigger sphere, and brighter when the item is
 * examined. Its width drops to zero while the item is in a hand. Awake adds the Examinable,
 * Outline and SphereCollider components; Start fetches them, sizes the sphere and sets the far
 * style.
 */
using Photon.Pun;
using Photon.Realtime;
using UnityEngine;
using UnityEngine.Localization;
using UnityEngine.UI;

public class ItemOutline : MonoBehaviour
{
    //Colors
    public Outline outline;
    private float farWidth = 1f;
    private float nearWidth = 3;
    private float focusedWidth = 3;
    private Color farColour = new Color(0.003921569f, 0.003921569f, 0.003921569f, 1);
    private Color nearColour = new Color(1f, 1f, 1f, 0.1f);
    private Color focusedColour = new Color(1f, 1f, 1f, 0.4f);

    //Distances
    public Examinable examinable;
    public SphereCollider sphere;
    public bool inCollider;

    public float CustomSphereScale;

    BaseAction BaseAction;


    void Awake()
    {
        gameObject.AddComponent<Examinable>();
        gameObject.AddComponent<Outline>();

        BaseAction = GetComponent<BaseAction>();
        if (BaseAction == null)
        {
            BaseAction = GetComponentInParent<BaseAction>();
        }

        MeshFilter meshFilter = gameObject.GetComponent<MeshFilter>();
        if (meshFilter == null)
        {
            gameObject.GetComponentInChildren<MeshFilter>();
        }

        gameObject.AddComponent<SphereCollider>();
    }

    void Start()
    {
        examinable = GetComponent<Examinable>();
        outline = GetComponent<Outline>();
        sphere = GetComponent<SphereCollider>();
        sphere.isTrigger = true;
        // Divides out the object's scale so the trigger reaches about 5 world units. For example,
        // a localScale.y of 2 gives a radius of 2.5. A non-zero CustomSphereScale replaces the
        // scale in this calculation.
        if (CustomSphereScale == 0)
        {
            sphere.radius = 5f * (1 / transform.localScale.y);
        }
        else
        {
            sphere.radius = 5f * (1 / CustomSphereScale);
        }

        outline.OutlineMode = Outline.Mode.OutlineVisible;
        outline.OutlineWidth = farWidth;
        outline.OutlineColor = farColour;
    }

    void Update()
    {
        // Styles are refreshed only while the player is inside the sphere. OnTriggerExit restores
        // the far style once.
        if (inCollider && examinable.IsLooking)
        {
            outline.OutlineWidth = IsInHand() ? 0 : focusedWidth;
            outline.OutlineColor = focusedColour;
        }
        else if (inCollider && !examinable.IsLooking)
        {
            outline.OutlineWidth = IsInHand() ? 0 : nearWidth;
            outline.OutlineColor = nearColour;
        }
    }

    private bool IsInHand()
    {
        return BaseAction != null && BaseAction.isInHand;
    }


    void OnTriggerEnter(Collider other)
    {
        // Only the local player's object counts, so each client shows outlines for its own player.
        if (other.gameObject == PhotonPlayerManager.LocalPlayerInstance)
        {
            outline.OutlineColor = nearColour;
            inCollider = true;
        }
    }

    void OnTriggerExit(Collider other)
    {
        if (other.gameObject == PhotonPlayerManager.LocalPlayerInstance)
        {
            outline.OutlineWidth = IsInHand() ? 0 : farWidth;
            outline.OutlineColor = farColour;
            inCollider = false;
        }
    }
}
