using UnityEngine;

public class DemonVisibility : MonoBehaviour {

    private Demon Demon;
    private bool DeadDemonShowing;

    // Start is called before the first frame update
    void Start()
    {
        Demon = GetComponentInParent<Demon>();
    }

    // Update is called once per frame
    void Update()
    {
        // Runs the reveal only once after death.
        if (!DeadDemonShowing && !Demon.Alive)
        {
            SetDemonVisible();
            DeadDemonShowing = true;
        }
    }

    private void SetDemonVisible()
    {
    }

    private void SetDemonHidden()
    {
    }


    void OnTriggerEnter(Collider other)
    {
    }

    void OnTriggerExit(Collider other)
    {
    }
}
