using UnityEngine;

/// <summary>
/// Jitters the local position around zero while shaking, then puts back the position saved by
/// Shake.
/// </summary>
public class CameraShake : MonoBehaviour
{

    public float ShakeAmount;

    bool Shaking;

    Vector3 OriginalPosition;
    // Start is called before the first frame update
    void Start()
    {
        
    }
 
    // Update is called once per frame
    void Update()
    {
        if (Shaking)
        {
            transform.localPosition = Random.insideUnitSphere * ShakeAmount;
        }
    }

    public void Shake()
    {
        // Calling Shake twice would save a jittered position, so StopShaking would not return to
        // the true start.
        OriginalPosition = transform.localPosition;
        Shaking = true;
    }

    public void StopShaking()
    {
        transform.localPosition = OriginalPosition;
        Shaking = false;
    }
}
