/*
 * Extends Item with one public integer field, Value, and adds no behavior.
 */
using UnityEngine;

public class BonusItem : Item {
	
	public int Value;
}
