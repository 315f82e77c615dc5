/*
 * Rebuilds a list of reward rows under Content from prefabs, one per reward bucket, labelling each
 * with its cumulative points range, reward icon and amount. GenerateContents first clears the old
 * rows through DeleteRows. It then finds the bucket that holds pts with
 * MiniGameRewardBucket.GetIndOfWin, and unless noSelection is set, it clones the special prefab
 * for that row and pulses it. Icons are requested through the injected GameResources with a
 * callback, so a row's sprite can arrive after GenerateContents returns.
 */
using System.Collections.Generic;
using strange.extensions.mediation.api;
using strange.extensions.mediation.impl;
using UnityEngine;
using UnityEngine.UI;
using ValraRia.Attributes;

public class MiniGameRewardsView : View
{
	[ReadOnly, SerializeField] private CoreSlotsSettings m_slotsettings;
	[ReadOnly, SerializeField] private SlotGameResources m_gameResources;

	public GameObject RowPF;
	public GameObject SpecialRowPF;
	public GameObject Content;
	private GameObject[] _rows;

	[Inject]
	public CoreSlotsSettings CoreSlotsSettings
	{
		get { return m_slotsettings; }
		set { m_slotsettings = value; }
	}

	[Inject]
	public SlotGameResources GameResources
	{
		get { return m_gameResources; }
		set { m_gameResources = value; }
	}

	public void GenerateContents(int pts, MiniGameRewardBucket[] miniGameRewardBucket, bool noSelection = false)
	{
		DeleteRows();

		int previousNumPoints = 0;
		GameObject[] rows = new GameObject[miniGameRewardBucket.Length];

		// Index of the bucket that contains pts; only this row gets the special prefab and the
		// pulse, and only when noSelection is false.
		int indOfWin = MiniGameRewardBucket.GetIndOfWin(pts, miniGameRewardBucket);
		for (int i = 0; i < miniGameRewardBucket.Length; i++)
		{
			GameObject row = null;
			bool isActive = false;
			//display special row
			if (i == indOfWin && !noSelection)
			{
				// The prefab is deactivated before cloning so the clone starts inactive and its
				// components do not run Awake or OnEnable before the row is filled in; the saved
				// state is restored on both clone and prefab at the end of the iteration.
				isActive = SpecialRowPF.activeSelf;
				SpecialRowPF.SetActive(false);
				row = Instantiate(SpecialRowPF, Content.transform);
			}
			//display normal row
			else
			{
				isActive = RowPF.activeSelf;
				RowPF.SetActive(false);
				row = Instantiate(RowPF, Content.transform);
			}
			
			row.transform.localScale = Vector3.one;
			var miniGameRewardRowView = row.GetComponent<MiniGameRewardRowView>();
			// previousNumPoints accumulates each bucket's RangeOfPoints, so ranges 10 and 20 give
			// the labels "1-10 Pts=" and "11-30 Pts=".
			miniGameRewardRowView.LeftText.text = (previousNumPoints + 1) + "-" +
			                                      (previousNumPoints + miniGameRewardBucket[i].RangeOfPoints) +
			                                      " Pts=";

			//play anim on the winning row
			if (i == indOfWin && !noSelection)
			{
				miniGameRewardRowView.PulseTransformationAnimation.PlaySelf();
			}

			// Reward types with no entry in RewardSpritePaths fall back to the "coins" sprite
			// path.
			string path = (this.CoreSlotsSettings.RewardSpritePaths.ContainsKey(miniGameRewardBucket[i].RewardType))
				              ? this.CoreSlotsSettings.RewardSpritePaths[miniGameRewardBucket[i].RewardType]
				              : this.CoreSlotsSettings.RewardSpritePaths["coins"];

			// The callback captures this row's view, so each sprite lands on its own row whenever
			// the lookup completes.
			this.GameResources.FindAsset("Rewards", path, val =>
			{
				miniGameRewardRowView.CenterImage.sprite = val;
			});

			miniGameRewardRowView.RightText.text = "x " + miniGameRewardBucket[i].RewardAmount;

			previousNumPoints += miniGameRewardBucket[i].RangeOfPoints;
			rows[i] = row;

			// The clone takes the prefab's original active state, and the prefab that was
			// deactivated above gets that state back.
			row.SetActive(isActive);
			if (i == indOfWin && !noSelection)
			{
				SpecialRowPF.SetActive(isActive);
			}
			else
			{
				RowPF.SetActive(isActive);
			}
		}
	}

	/// <summary>
	/// Destroys every child of Content and any rows in _rows. Children are gathered into a list
	/// before they are destroyed so that the transform is not enumerated while objects are being
	/// removed. Unity defers Destroy to the end of the frame, so old rows still sit under Content
	/// beside new ones until then.
	/// </summary>
	public void DeleteRows()
	{
		var tobedeleted = new List<GameObject>();
		foreach (Transform child in Content.transform)
		{
			tobedeleted.Add(child.gameObject);
		}
		tobedeleted.ForEach(child => Destroy(child));

		for (int i = 0; _rows != null && i < _rows.Length; ++i)
		{
			Destroy(_rows[i]);
		}

		_rows = null;
	}
}
