using UnityEngine;

public class objectInFront : MonoBehaviour
{
    public Transform target;
    public float offset = 10;

    void Update()
    {
        //place offset transform at the in front of the player in 10 units
        target.position = this.transform.position + (this.transform.forward * offset);
        // Copies only the y and w quaternion components; x and z are zeroed.
        target.rotation = new Quaternion(0, this.transform.rotation.y, 0, this.transform.rotation.w);
    }
}
