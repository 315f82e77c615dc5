/*
 * Stores a card's pair number and its solved and selected flags as plain properties, with no
 * checks on set.
 */
using UnityEngine;

public class CardProperties : MonoBehaviour
{
	int pair;
	bool solved;
	bool selected;

	public int Pair
	{
		get
		{
			return pair;
		}
		set
		{
			pair = value;
		}
	}

	public bool Solved
	{
		get
		{
			return solved;
		}
		set
		{
			solved = value;
		}
	}

	public bool Selected
	{
		get
		{
			return selected;
		}
		set
		{
			selected = value;
		}
	}
}
