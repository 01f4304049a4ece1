using UnityEngine;

/// <summary>
/// Holds only the tween that Game06 drives to move this piece in and out.
/// </summary>
public class Game06Piece : MonoBehaviour
{
	public PotaTween Animation;

	// Use this for initialization
	void Start ()
	{

	}

	// Update is called once per frame
	void Update ()
	{

	}
}
