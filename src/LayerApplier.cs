using UnityEngine;

public class LayerApplier
{
	/// <summary>
	/// Sets the layer on obj and then, depth-first, on every descendant; a null object is ignored.
	/// </summary>
	public static void SetLayerRecursively(GameObject obj, int newLayer)
	{
		if (null == obj)
		{
			return;
		}

		obj.layer = newLayer;

		foreach (Transform child in obj.transform)
		{
			if (null == child)
			{
				continue;
			}
			SetLayerRecursively(child.gameObject, newLayer);
		}
	}
}
