/*
 * Key item that performs no action and carries an Id, set either from instantiation data or by a
 * buffered RPC.
 */
using Photon.Pun;

public class Key : BaseAction, IPunInstantiateMagicCallback
{
    public int Id;

    public override bool DestroyOnAction()
    {
        return false;
    }

    public override void PerformAction(UnityEngine.GameObject performOn)
    {

    }

    public override bool WorksInHand()
    {
        return false;
    }

    public void OnPhotonInstantiate(PhotonMessageInfo info)
    {
        // Expects an int at index 0 of the instantiation data; the cast throws otherwise.
        Id = (int) info.photonView.InstantiationData[0];
    }

    public void SetupKey(int keyId)
    {
        // AllBuffered means players who join later also receive the Id.
        photonView.RPC("SetIdRPC", RpcTarget.AllBuffered, keyId);
    }

    [PunRPC]
    public void SetIdRPC(int id)
    {
        Id = id;
    }
}
