/// <summary>
/// The local axis an OpenDoor swings around when it opens.
/// </summary>
public enum DoorOpenMethod
{
    X_Mode,
    Y_Mode,
    Z_Mode
}
