/*
 * Number reel that works like the image reel but shows values from 1 to 30, each as either one
 * digit image or two. Every loop of the roll tween re-randomizes all three slots. On the final
 * loop it then sets slot 2 to a result drawn without repeats from _numbersToSort, which refills
 * when empty. It raises no completion event.
 */
using UnityEngine;
using UnityEngine.UI;
using System;
using System.Collections.Generic;

public class Game08RollNumber : MonoBehaviour
{
	public PotaTween RollAnimation;

	public NumberImages[] Slots;

	private Sprite[] _numberSprites;
	private List <int> _numbers;
	private List <int> _numbersToSort;
	private int _firstNumber;
	private int _correctNumber;

	// Use this for initialization
	void Start ()
	{
		RollAnimation.onComplete.AddListener((o)=>{
			if (RollAnimation.LoopCount == RollAnimation.LoopsNumber - 1)
			{
				print("Sorting correct number...");

				SortNumbers();
				SortCorrectNumber();
			}
			else
			{
				SortNumbers();
			}
		});
	}

	// Update is called once per frame
	void Update ()
	{

	}

	public void PlayRollAnimation(float seconds = 0f)
	{
		Invoke ("PlayRollAnimation", seconds);
	}

	public void PlayRollAnimation()
	{
		SortNumbers();
		RollAnimation.Play();
	}

	/// <summary>
	/// Sprites are indexed by digit, so the array needs entries for 0 to 9. The 1 to 30 range is
	/// fixed here and does not depend on the sprites passed in.
	/// </summary>
	public void SetNumberSprites(Sprite[] numberSprites)
	{
		_numberSprites = numberSprites;
		_numbers = new List<int>();
		_numbersToSort = new List<int>();

		for (int i = 1; i <= 30; i++)
		{
			_numbers.Add(i);
			_numbersToSort.Add(i);
		}
	}

	public void SortCorrectNumber()
	{
		if (_numbersToSort.Count == 0)
		{
			for (int i = 1; i <= 30; i++)
			{
				_numbersToSort.Add(i);
			}
		}

		int number = _numbersToSort[UnityEngine.Random.Range(0, _numbersToSort.Count)];
		_numbersToSort.Remove(number);

		string numberString = number.ToString();

		// One-digit numbers use the sprite at their own value, and two-digit numbers are split
		// into tens and units. For example, 27 shows sprites 2 and 7, and 30 shows sprites 3 and
		// 0.
		if (numberString.Length == 1)
		{
			SetNumberSprite(2, _numberSprites[number]);
		}
		else
		{
			int number1 = int.Parse(numberString[0].ToString());
			int number2 = int.Parse(numberString[1].ToString());

			SetNumbersSprites(2, _numberSprites[number1], _numberSprites[number2]);
		}

		print (gameObject.name + ": Correct number is " + number);
	}

	public void SortNumbers()
	{
		// Unlike the image reel, slot 0 is not carried over from the previous result, and the
		// three slots may repeat values.
		for (int i = 0; i < 3; i++)
		{
			int number = _numbers[UnityEngine.Random.Range(0, _numbers.Count)];

			string numberString = number.ToString();

			if (numberString.Length == 1)
			{
				SetNumberSprite(i, _numberSprites[number]);
			}
			else
			{
				int number1 = int.Parse(numberString[0].ToString());
				int number2 = int.Parse(numberString[1].ToString());

				SetNumbersSprites(i, _numberSprites[number1], _numberSprites[number2]);
			}
		}
	}

	/// <summary>
	/// Only one of the two layouts is enabled at a time, so switching between one and two digits
	/// hides the other images.
	/// </summary>
	private void SetNumberSprite(int index, Sprite sprite)
	{
		Slots[index].SingleNumber.enabled = true;
		Slots[index].Number1.enabled = false;
		Slots[index].Number2.enabled = false;

		Slots[index].SingleNumber.sprite = sprite;
		Slots[index].SingleNumber.SetNativeSize();
	}

	private void SetNumbersSprites(int index, Sprite sprite1, Sprite sprite2)
	{
		Slots[index].SingleNumber.enabled = false;
		Slots[index].Number1.enabled = true;
		Slots[index].Number2.enabled = true;

		Slots[index].Number1.sprite = sprite1;
		Slots[index].Number2.sprite = sprite2;

		Slots[index].Number1.SetNativeSize();
		Slots[index].Number2.SetNativeSize();
	}

	[Serializable]
	public struct NumberImages
	{
		public Image SingleNumber;
		public Image Number1;
		public Image Number2;
	}
}
