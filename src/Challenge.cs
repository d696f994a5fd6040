/*
 * Holds one challenge's settings and progress. It saves purchase and completion in PlayerPrefs
 * under "CH_" plus Id and reports each change through UserManager and TrackingManager. It starts
 * play by storing itself in MainLogic.ChallengeData before switching screens.
 */
using System;
using UnityEngine;

public class Challenge
{    
	public int StartingPoint, EndPoint;
	public int DefaultColor, BackgroundColor;
	public int PrevColor, NextColor;
	public String File = "level", Id = "", Title, Description, Popup;
	public int Index, Price, Reward, CompletedReward;
	public bool Unlocked = false, Completed = false;
	public Texture2D Image;
    public int Difficulty;

	public Challenge()
	{
	}	

	/// <summary>
	/// Only a challenge that is neither unlocked nor completed is charged Price and saved as
	/// bought. Publishing and tracking run on every call, repeats included.
	/// </summary>
	public void Buy(MonoBehaviour parent)
	{
		if (!Unlocked && !Completed)
		{
			Unlocked = true;
			PlayerPrefs.SetString("CH_" + Id, "BOUGHT");
			UserManager.Buy(Price);
		}
		UserManager.PublishChallenge(Id, parent, Completed);
		TrackingManager.GetInstance().Track(
			TrackingManager.TrackingType.Challenge, new String[]{"Unlocked", Id});
	}

	public void Complete(MonoBehaviour parent)
	{
		// When this is the selected challenge, selection and unlock move to the list entry at
		// Index + 1, so list position must match Index. The last challenge leaves the selection as
		// it is.
		if (ChallengeCarousel.SelectedId == Id)
		{
			var challenges = ChallengeManager.GetInstance().GetChallenges();
            
            if (challenges.Count > Index + 1)
            {
                ChallengeCarousel.SelectedId = challenges[Index + 1].Id;
                challenges[Index + 1].Unlocked = true;
            }
		}	

		// Tutorial completed
		if (Index == 0) PlayerPrefs.SetInt("PLAYED_TUTORIAL", 1);

		Completed = true;
		PlayerPrefs.SetString("CH_" + Id, "COMPLETED");
		UserManager.PublishChallenge(Id, parent, Completed);
		
		TrackingManager.GetInstance().Track(
			TrackingManager.TrackingType.Challenge, new String[]{"Completed", Id});	
	}	

	public void Play()
	{		
		ChallengeCarousel.SelectedId = Id;
		MainLogic.ChallengeData = this;		
		ScreenManager.GetInstance().Go("InfiniteLevel");
	}

	public override string ToString()
	{
		return "CHALLENGE(" + Id + ", " + Title + ", " + Index + ", " + Completed + ")";
	}

	/// <summary>
	/// These operators compare Index only, so a null operand throws NullReferenceException.
	/// </summary>
	public static bool operator < (Challenge a, Challenge b)
	{
		return a.Index < b.Index;
	}

	public static bool operator > (Challenge a, Challenge b)
	{
		return a.Index > b.Index;
	}
}
