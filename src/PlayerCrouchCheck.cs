/*
 * On each physics step, casts a 0.45-unit ray along this object's forward axis and stores whether
 * it hit anything in checkCeiling.
 */
using UnityEngine;
using ProceduralWorlds.WaterSystem;

public class PlayerCrouchCheck : MonoBehaviour
{
    public bool checkCeiling;

    // Start is called before the first frame update
    void Start()
    {
    }

    private void FixedUpdate()

    {
        RaycastHit hit;

        checkCeiling = Physics.Raycast(transform.position, transform.forward, out hit, 0.45f);

        // On a miss, hit.distance is 0, so no line is drawn.
        Debug.DrawRay(transform.position, transform.TransformDirection(Vector3.forward) * hit.distance, Color.red);
    }

}
