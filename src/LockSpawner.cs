using System.Collections.Generic;
using Photon.Pun;
using UnityEngine;

public class LockSpawner : MonoBehaviour
{
    // Start is called before the first frame update
    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {

    }

    public void SetupLocks()
    {
        List<Lock> locks = new List<Lock>(FindObjectsOfType<Lock>());
        locks.ForEach(aLock =>
        {
            // Each lock gets a random angle from -90 to 90, sent buffered to every client.
            aLock.SetLockAngle(Random.Range(-90f, 90f));
        });
    }
}
