/*
 * Makes a scene object something a networked player can pick up, carry and drop. Start subscribes
 * to scene changes, caches the spawn and grave locations, stops this item colliding with player
 * colliders and registers for PhotonView owner and controller callbacks. PickupItem broadcasts
 * PickupItemRPC: the sender's copy takes ownership, swaps in the fake display, notifies ItemHolder
 * and frees any weight or painting slot, then every copy parents the item to the picker's holder
 * and freezes its physics. DropItem runs locally, placing and throwing the item, then DropItemRPC
 * unparents it and re-enables transform sync everywhere.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine.Localization;
using Photon.Realtime;
using Photon.Pun;
using ExitGames.Client.Photon;
using ProceduralWorlds.WaterSystem;
using UnityEngine;
using UnityEngine.SceneManagement;
using Hashtable = ExitGames.Client.Photon.Hashtable;

public class Item : MonoBehaviourPunCallbacks, IOnPhotonViewOwnerChange, IOnPhotonViewControllerChange
{
     public LocalizedString itemNameString;
     public Dictionary<string, LocalizedString> itemNameDictionary;

     public string fakeItemName;

     public Rigidbody rigidBody;

     MyPUNTransformView myPUNTransformView;

     public float rotationX;
     public float rotationY;
     public float rotationZ;
     public float offsetX;
     public float offsetY;
     public float offsetZ;
     public float scaleX = 1;
     public float scaleY = 1;
     public float scaleZ = 1;

     TutorialTrigger[] TutorialTriggers;
     GameObject PlayerSpawn;

    GameObject GraveItemLocation;

    ItemHolder ItemHolder;

     // Start is called before the first frame update
     void Start()
     {
          // Unsubscribed in DestroyOnMenuScreen once the build index changes, so the handler fires
          // for a single scene switch per item.
          SceneManager.activeSceneChanged += DestroyOnMenuScreen;

          PlayerSpawn = GameObject.Find("Spawn point");
          GraveItemLocation = GameObject.Find("GraveItemHolder");

          rigidBody = gameObject.GetComponent<Rigidbody>();
          myPUNTransformView = gameObject.GetComponent<MyPUNTransformView>();

          // Ignore collision with the player
          foreach (PlayerStatusHandler player in FindObjectsOfType<PlayerStatusHandler>())
          {
               foreach (Collider collider in GetComponents<Collider>())
               {
                    // Assumes each PlayerStatusHandler object has a Collider. Only players present
                    // when Start runs are covered.
                    Physics.IgnoreCollision(player.GetComponent<Collider>(), collider);
               }
          }

          // Registration is what makes OnOwnerChange and OnControllerChange below get called.
          gameObject.GetComponent<PhotonView>().AddCallbackTarget(this);

          TutorialTriggers = gameObject.GetComponents<TutorialTrigger>();

          ItemHolder = GameObject.FindObjectOfType<ItemHolder>();
     }

     // Update is called once per frame
     void Update()
     {
          // Retried every frame while missing, because DropItem uses it for death drops when no
          // grave holder exists.
          if (PlayerSpawn == null)
          {
               PlayerSpawn = GameObject.Find("Spawn point");
          }
     }

    public void SetOwner()
    {
        this.photonView.TransferOwnership(PhotonNetwork.LocalPlayer);
    }

    public void PickupItem(int viewId, bool torch)
    {
        // Sent to all clients, including the caller. viewId is the picking player's PhotonView and
        // selects the hand transform in AttachToCharacter.
        this.photonView.RPC(nameof(PickupItemRPC), RpcTarget.All, viewId, torch);
    }

    /// <summary>
    /// Checks component types in a fixed order and runs only the first match, so an object with
    /// several of these components gets only that one's fake setup. An object with none is left
    /// unchanged.
    /// </summary>
    public void SetupFakeItems()
    {
        BookTextHandler _isBook = GetComponent<BookTextHandler>();
        if (_isBook != null)
        {
            _isBook.SetupFakeBook();
            return;
        }
        NoteTextHandler _isNote = GetComponent<NoteTextHandler>();
        if (_isNote != null)
        {
          _isNote.SetupFakeNote();
          return;
        }
        LightControls _isTorch = GetComponent<LightControls>();
        if (_isTorch != null)
        {
          _isTorch.SetupFakeTorch();
          return;
        }
        ButtonClue _isButtonClue = GetComponent<ButtonClue>();
        if (_isButtonClue != null)
        {
            _isButtonClue.SetupFakeClue();
            return;
        }
        IPotion _isPotion = GetComponent<IPotion>();
        if (_isPotion != null)
        { 
            _isPotion.UpdateFakeItem(); 
            return;
        }
        PaintingItem _isPainting = GetComponent<PaintingItem>();
        if (_isPainting != null)
        { 
            _isPainting.SetupFake();
            return;
        }
        SlidingCluePainting _isSlidingCluePainting = GetComponent<SlidingCluePainting>();
        if (_isSlidingCluePainting != null)
        {
            _isSlidingCluePainting.SetupFake();
            return;
        }
    }

    /// <summary>
    /// Runs on every client. Only the sender's copy takes ownership, builds the fake and frees
    /// attached slots, while all copies do the parenting and the physics freeze.
    /// </summary>
    [PunRPC]
    public void PickupItemRPC(int viewId, bool torch, PhotonMessageInfo info)
    {
        // If already held, return
        if (this.GetComponent<BaseAction>().isInHand)
        {
            return;
        }

        if (info.Sender.IsLocal)
        {
            SetOwner();
            SetupFakeItems();
            if (torch)
            {
                ItemHolder.PickupTorchCallback(this);
            }
            else
            {
                ItemHolder.PickupCallback(this);
            }
            Weight _isWeight = GetComponent<Weight>();
            if (_isWeight != null)
            {
                if (_isWeight.AttachedTo != null)
                {
                    // Tells the object this weight hangs on, on every client, to release it by
                    // view ID before it is carried off.
                    _isWeight.AttachedTo.photonView.RPC("RemoveWeightRPC", RpcTarget.All, _isWeight.photonView.ViewID);
                }
            }
            SlidingCluePainting _isSlidingCluePaining = GetComponent<SlidingCluePainting>();
            if (_isSlidingCluePaining != null)
            {
                if (_isSlidingCluePaining.AttachedTo != null)
                {
                    _isSlidingCluePaining.AttachedTo.photonView.RPC("RemovePaintingRPC", RpcTarget.All);
                }
            }
        }

        // Disable the seriablized view to make positional changes
        myPUNTransformView.disable();
        // Parenting comes before the pose reset below, so the zero localPosition and configured
        // rotation are relative to the holder.
        AttachToCharacter(viewId);

        DemonStaff _isDemonStaff = GetComponent<DemonStaff>();
        if (_isDemonStaff != null)
        {
            _isDemonStaff.PickedUp();
        }

        // Call any associated tutorials
        if (TutorialTriggers != null)
        {
            if (TutorialTriggers.Length > 0)
            {
                foreach (TutorialTrigger trigger in TutorialTriggers)
                {
                    // Don't display pickup related triggers
                    if (!trigger.DisablePickupTrigger)
                    {
                        trigger.Trigger();
                    }
                }
            }
        }

        // Set only after the isInHand check at the top, so any later pickup RPC for this item
        // returns early.
        GetComponent<BaseAction>().isInHand = true;

        // Disable Physics
        rigidBody.collisionDetectionMode = CollisionDetectionMode.ContinuousSpeculative;
        rigidBody.isKinematic = true;
        rigidBody.useGravity = false;

        // Rotation / Position / Scale fix
        transform.localEulerAngles = new Vector3(rotationX, rotationY, rotationZ);
        transform.localPosition = new Vector3(0, 0, 0);
        transform.localScale = new Vector3(scaleX, scaleY, scaleZ);

        // Force remove momentum
        rigidBody.velocity = Vector3.zero;
        rigidBody.angularVelocity = Vector3.zero;
    }

    public void AttachToCharacter(int viewId)
    {
        if (gameObject.GetComponent<LightControls>() != null)
        {
            transform.SetParent(PhotonNetwork.GetPhotonView(viewId).GetComponentInChildren<OtherPlayerLightHolder>().transform);
        }
        else
        {
            transform.SetParent(PhotonNetwork.GetPhotonView(viewId).GetComponentInChildren<OtherPlayerItemHolder>().transform);
        }
    }

    [PunRPC]
    public void HideInactiveItemRPC()
    {
        gameObject.SetActive(false);
    }

    [PunRPC]
    public void ShowActiveItemRPC()
    {
        gameObject.SetActive(true);
    }

    /// <summary>
    /// Only the caller moves and throws the item, while other clients just get DropItemRPC. On
    /// death it goes to the grave holder if present, otherwise to the spawn point.
    /// </summary>
    public void DropItem(bool death)
    {
        // Local
        if(death)
        {
            if (GraveItemLocation)
            {
                transform.position = GraveItemLocation.transform.position;
            }
            else
            {
                transform.position = PlayerSpawn.transform.position;
            }
        }
        DoDrop(death);
        photonView.RPC(nameof(DropItemRPC), RpcTarget.All);

    }

    void DoDrop(bool death)
    {
        transform.localScale = new Vector3(scaleX, scaleY, scaleZ);
        rigidBody.useGravity = true;
        rigidBody.isKinematic = false;
        rigidBody.collisionDetectionMode = CollisionDetectionMode.ContinuousDynamic;

        if (!death)
        {
            // Places the item 0.5 units past the near clip plane at screen centre, then zeroes
            // velocity and adds 3 units/s along the camera's forward.
            transform.position = Camera.main.ScreenToWorldPoint(new Vector3(Screen.width / 2, Screen.height / 2,Camera.main.nearClipPlane + 0.5f));
            transform.localEulerAngles = new Vector3(rotationX, rotationY, rotationZ);

            rigidBody.velocity = new Vector3(0.0f, 0.0f, 0.0f);
            rigidBody.AddForce(Camera.main.transform.forward * 3f, ForceMode.VelocityChange);
        }
    }

    [PunRPC]
    public void DropItemRPC()
    {
        // The layer reset undoes HideRealItemFromSelf, so the holder sees the real item again.
        transform.SetParent(null);
        GetComponent<BaseAction>().isInHand = false;
        ShowRealItemToSelf();
        myPUNTransformView.enable();
    }

    /// <summary>
    /// Parents the item at the given world pose and local scale. It stays kinematic, and isInHand
    /// is cleared so it no longer counts as held.
    /// </summary>
    public void Attach(Transform parent, Vector3 position, Quaternion rotation, Vector3 scale)
    {
        transform.SetParent(parent);
        GetComponent<BaseAction>().isInHand = false;
        transform.position = position;
        transform.rotation = rotation;
        transform.localScale = scale;
        rigidBody.isKinematic = true;
    }

    // Hide by moving to layer 8
    public void HideRealItemFromSelf()
    {
        LayerApplier.SetLayerRecursively(this.gameObject, 8);
    }

    // Show layer 0, default
    public void ShowRealItemToSelf()
    {
        LayerApplier.SetLayerRecursively(this.gameObject, 0);
    }

    [PunRPC]
    public void Hide()
    {
        this.gameObject.SetActive(false);
    }

    /// <summary>
    /// Only the new local controller of an item that isn't held simulates physics; every other
    /// client keeps it kinematic. A null controller changes nothing.
    /// </summary>
    public void OnControllerChange(Player newController, Player previousController)
    {
         if (newController == null)
         {
              return;
         }

         if (newController.IsLocal && !this.IsInHand())
         {
              rigidBody.isKinematic = false;
              rigidBody.collisionDetectionMode = CollisionDetectionMode.ContinuousDynamic;
         }
         else
         {
              rigidBody.isKinematic = true;
         }
    }

    public void OnOwnerChange(Player newOwner, Player previousOwner)
    {
         // A held item stays kinematic and snaps to its holder's origin after ownership moves.
         if (this.IsInHand())
         {
              rigidBody.isKinematic = true;
              transform.localPosition = new Vector3(0, 0, 0);
         }
    }

    public bool IsInHand()
    {
        return GetComponent<BaseAction>().isInHand;
    }

    private void DestroyOnMenuScreen(Scene oldScene, Scene newScene)
    {
        // Any switch to a scene with a different build index destroys the item. The null checks
        // cover the object already being destroyed when the event fires.
        if (newScene.buildIndex != oldScene.buildIndex)
        {
            SceneManager.activeSceneChanged -= DestroyOnMenuScreen;

            if ((this != null) && (gameObject != null))
            {
                Destroy(gameObject);
            }
        }
    }
}
