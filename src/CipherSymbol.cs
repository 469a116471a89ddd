using UnityEngine;

/// <summary>
/// Shows one symbol of the cipher wheels: the texture ChestPuzzleSpawner.SymbolsDictionary holds
/// for a wheel angle. SetupClue changes only this client, so callers run it on every client, for
/// example from a buffered RPC.
/// </summary>
public class CipherSymbol : MonoBehaviour
{
    public Renderer SymbolRenderer;
    public Texture SymbolTexture;

    /// <summary>
    /// Shows the symbol for key, a wheel angle such as -160 or 40; the key must be in
    /// ChestPuzzleSpawner.SymbolsDictionary.
    /// </summary>
    public void SetupClue(int key)
    {
        SymbolTexture = ChestPuzzleSpawner.SymbolsDictionary[key];

        // A property block changes only this renderer and leaves the shared material as it is.
        MaterialPropertyBlock mpb = new MaterialPropertyBlock();
        mpb.SetTexture("_DetailAlbedoMap", SymbolTexture);
        SymbolRenderer.SetPropertyBlock(mpb);
    }
}
