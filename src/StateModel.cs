/*
 * Serializable pairing of a state number with a GameObject.
 */
using UnityEngine;

[System.Serializable]
public class StateModel
{
    public int stateNumber;
    public GameObject go;
}
