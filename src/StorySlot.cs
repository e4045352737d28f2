/*
 * Holds the settings and current occupant of one story position. It has no behaviour of its own.
 */
using UnityEngine;

public class StorySlot : MonoBehaviour
{
	public bool isBackgroundSlot;

	public GameObject occupant;

	public string id = "Slot";

	public float TalkOffsetX = 70f;

	public bool facesRight = true;
}
