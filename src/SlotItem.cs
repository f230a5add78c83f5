using UnityEngine;

/// <summary>
/// What a slot holds. Also created with new as a plain record of a derelict's slots, which only
/// uses the fields.
/// </summary>
public class SlotItem : MonoBehaviour
{
	public int IndexSlot;
	public EmptySlot ParentSlot;
}
