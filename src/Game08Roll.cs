/*
 * Image reel that fills its three slots with random sprites on every loop of its roll tween, then
 * picks a result sprite for the third slot on the final loop. Result sprites come from
 * _indexesToSort without repeats until every sprite has come up once, and then the pool refills.
 * The result also becomes the first slot's sprite on the next spin, so a new roll starts from the
 * last shown result.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;
using System;
using System.Collections.Generic;

public class Game08Roll : MonoBehaviour
{
	public PotaTween RollAnimation;

	public Image[] Slots;

	public UnityEvent OnCompletedAnimation { get; set; }

	private Sprite[] _slotSprites;
	private List<int> _slotSpritesIndexes;
	private List<int> _indexesToSort;
	private Sprite _firstSlotSprite;
	private Sprite _correctSlotSprite;

	// Use this for initialization
	void Start ()
	{
		RollAnimation.onComplete.AddListener((o)=>{
			// LoopCount equal to LoopsNumber - 1 marks the last loop, and the completion event
			// fires one second after it.
			if (RollAnimation.LoopCount == RollAnimation.LoopsNumber - 1)
			{
				print("Sorting correct sprite...");

				SortSlotSprites();
				SortCorrectSlotSprite();

				Invoke("OnCompletedAnimationCallback", 1f);
			}
			else
			{
				SortSlotSprites();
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
		SortSlotSprites();
		RollAnimation.Play();
	}

	private void OnCompletedAnimationCallback()
	{
		if (OnCompletedAnimation != null)
		{
			OnCompletedAnimation.Invoke();
		}
	}

	public void SetSlotSprites(Sprite[] slotSprites)
	{
		_slotSprites = slotSprites;
		_slotSpritesIndexes = new List<int>();
		_indexesToSort = new List<int>();

		for (int i = 0; i < _slotSprites.Length; i++)
		{
			_slotSpritesIndexes.Add(i);
			_indexesToSort.Add(i);
		}
	}

	public void SortCorrectSlotSprite()
	{
		// Refilling the emptied pool restarts the no-repeat cycle.
		if (_indexesToSort.Count == 0)
		{
			for (int i = 0; i < _slotSprites.Length; i++)
			{
				_indexesToSort.Add(i);
			}
		}

		int spriteIndex = _indexesToSort[UnityEngine.Random.Range(0, _indexesToSort.Count)];
		_indexesToSort.Remove(spriteIndex);

		Slots[2].sprite = _slotSprites[spriteIndex];
		Slots[2].SetNativeSize();
		_firstSlotSprite = Slots[2].sprite;

		print (gameObject.name + ": Correct sprite is " + spriteIndex);
	}

	public void SortSlotSprites()
	{
		for (int i = 0; i < 3; i++)
		{
			int spriteIndex = _slotSpritesIndexes[UnityEngine.Random.Range(0, _slotSpritesIndexes.Count)];

			// Slot 0 keeps the sprite last shown in slot 2, so the reel appears to continue.
			// Ordinary sorts draw with repeats allowed.
			if (i == 0 && _firstSlotSprite != null)
			{
				Slots[i].sprite = _firstSlotSprite;
			}
			else
			{
				Slots[i].sprite = _slotSprites[spriteIndex];

				if (i == 2)
				{
					_firstSlotSprite = _slotSprites[spriteIndex];
				}
			}

			Slots[i].SetNativeSize();
		}
	}
}
