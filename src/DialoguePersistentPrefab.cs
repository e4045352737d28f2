/*
 * Keeps its game object, and the dialogueRoot it references, alive across scene loads.
 */
using System;
using UnityEngine;

public class DialoguePersistentPrefab : MonoBehaviour
{
	public GameObject dialogueRoot;

	private void Awake()
	{
		UnityEngine.Object.DontDestroyOnLoad(base.gameObject);
	}
}
