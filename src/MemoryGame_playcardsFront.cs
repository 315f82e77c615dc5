using UnityEngine;

/// <summary>
/// Unity behaviour whose Start and Update callbacks have empty bodies.
/// </summary>
public class MemoryGame_playcardsFront : MonoBehaviour
{
	void Start()
	{
	
	}

	// Update is called once per frame
	void Update()
	{
	
	}
}
