using UnityEngine;

/// <summary>
/// Carries a rigidbody towards the point at the grab distance along the view ray by setting its
/// velocity.
/// </summary>
public class MoveWithMouse : MonoBehaviour
{
    public Transform dragObj;
    private float speed = 5;
    private float maxSpeed = 15f;
    float length;

    // Use this for initialization
    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {
        
    }

    /// <summary>
    /// Returns true while something is held. Call it every frame: the object only moves on frames
    /// when the button is held.
    /// </summary>
    public bool PickupOrDropObject(bool IsPickupButtonHeld, RaycastHit hit, Ray ray)
    {

        if (IsPickupButtonHeld)
        {
            // pick up an object if we don't have one picked-up already
            if (!dragObj && IsMoveable(hit))
            {
                dragObj = hit.transform;
                // The grab distance is kept so the object stays that far along the ray as the view
                // turns.
                length = hit.distance;
            }
            else if (dragObj) // move the currently picked-up object
                            {
                // Velocity grows with distance from the target. With speed 5 an object 4 units
                // away gets 20, which is then cut to maxSpeed 15 keeping its direction.
                Vector3 direction = (ray.GetPoint(length) - dragObj.position) * speed;
                if (direction.magnitude > maxSpeed)
                    direction *= maxSpeed / direction.magnitude;
                // since the drag object is moved by directly changing its velocity, we need
                // to make sure it doesn't go through other objects while being dragged, so we
                // don't allow it to collide with anything while it's being dragged
                Rigidbody dragRigidBody = dragObj.GetComponent<Rigidbody>();
                MeshCollider dragMeshCollider = dragObj.GetComponent<MeshCollider>();
                if (dragMeshCollider != null)
                {
                    // Unity only lets a non-kinematic rigidbody use a convex mesh collider, so it
                    // is made convex before physics takes over.
                    dragMeshCollider.convex = true;
                }
                dragRigidBody.isKinematic = false;
                dragRigidBody.collisionDetectionMode = CollisionDetectionMode.Continuous;
                dragRigidBody.velocity = direction;
            }
        }
        // releasing picked-up object
        else
        {
            dragObj = null;
        }

        return dragObj != null;
    }

    public bool IsMoveable(RaycastHit hit)
    {
        // Objects with a PhotonView are left out, so networked objects are never dragged by this
        // local code.
        return hit.transform != null && hit.rigidbody != null && hit.transform.GetComponent<Photon.Pun.PhotonView>() == null;
    }
}
