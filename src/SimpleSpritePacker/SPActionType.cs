/*
 * Serializable enum of the two sprite-list actions: add and remove.
 */
using UnityEngine;

namespace SimpleSpritePacker
{
	[System.Serializable]
	public enum SPActionType
	{
		Sprite_Add,
		Sprite_Remove
	}
}
