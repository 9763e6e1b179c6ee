/*
 * Runs a two-part input tutorial as a small state machine on TutorialStage, showing a hand,
 * optional trajectory dots and a text hint at each step. TouchDown, TouchUp, NewLevel,
 * LevelComplete and MissedPins move the stage forward or back: stages 0-2 cover aiming and
 * tapping, and 3-6 cover aiming and curving. Nothing is shown once the tutorial is done, in the
 * gift game, or with zero lives and no unlimited lives.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;
using EasyEditor;

public class TutorialManager : Singleton<TutorialManager>
{
	[Header ("Input Tutorial")]
	public Text TutorialText;
	public GameObject[ ] Hands;

    [ReadOnly]
    public int TutorialStage;
    public bool ShowHelperDots;

    public override void Awake()
    {
        base.Awake();

        // Set references
        if (TutorialText == null)
        {
            // When the Inspector reference is empty, falls back to finding a Text by this tag.
            TutorialText = gameObject.FindObjectTag<Text>(Tags.StrikesValueText);
        }
    }

    void Start ()
    {
        // Starting directly in the tutorial hides the welcome screen and simulates a touch-down,
        // so the first hint appears at once.
        if (Singleton<DataManager>.Instance.StartWithTutorial == true)
        {
            Singleton<GUIManager>.Instance.HideScreen(Singleton<GUIManager>.Instance.Screens.Welcome);
            Singleton<GUIManager>.Instance.OnTouchDown();
            TouchDown();
        }
    }

	//States
	public void TouchDown ()
	{
        if (Singleton<DataManager>.Instance.HasDoneTutorial == true)
        {
            return;
        }

        // Only stage 0 advances on touch-down; later stages advance on touch-up or on a new level.
        if (TutorialStage == 0)
        {
            MoveToNextTutorialStage();
        }
    }

    public void TouchUp ()
	{
        if (Singleton<DataManager>.Instance.HasDoneTutorial == true)
        {
            return;
        }

        MoveToNextTutorialStage();
	}

	public void NewLevel ()
	{
        if (Singleton<DataManager>.Instance.HasDoneTutorial == true)
        {
            return;
        }

        MoveToNextTutorialStage();
	}

	public void LevelComplete ()
	{
		HideAll ();

		// Jumping to 3 makes the next advance start the curving part; stages 0-2 come back only
		// when MissedPins rewinds to them.
		TutorialStage = 3;
	}
	public void MoveToNextTutorialStage ()
	{
        // Hide tutorial hands if have done tutoria, in a gift game, or has zero life and doesnt have unlimited lives
        if (Singleton<DataManager>.Instance.HasDoneTutorial == true || Singleton<GameManager>.Instance.CurrentGame == Singleton<GameManager>.Instance.GiftGame 
            || (Singleton<DataManager>.Instance.Lives == 0 && Singleton<DataManager>.Instance.UnlimitedLives == false))
        {
            if (TutorialStage > 0)
            {
                HideAll();
            }
            return;
        }

        // Each case shows its step and increments the stage, for example 0 to 1 on touch-down and
        // 1 to 2 on touch-up. Cases 2 and 5 end a part by hiding everything, leaving the stage at
        // 3 or 6, and stages from 6 on match no case.
        switch (TutorialStage)
		{
			case 0:
				ShowHand (0);
                ShowDots(0);
                showTutorialText("1. Drag to Aim");
				TutorialStage++;

                GoogleAnalyticsV4.instance.LogEvent("Tutorial", "Stage-1", "None", 0);
                break;
			case 1:
				HideAll ();
                showTutorialText("2. Tap To Shoot");
                TutorialStage++;

                GoogleAnalyticsV4.instance.LogEvent("Tutorial", "Stage-2", "None", 0);
                break;
            case 3:
				ShowHand (1);
                ShowDots(1);
				showTutorialText("1. Drag to Aim");
				TutorialStage++;

                GoogleAnalyticsV4.instance.LogEvent("Tutorial", "Stage-3", "None", 0);
                break;
			case 4:
				ShowHand (2);
                ShowDots(2);
                showTutorialText("2. Drag to Curve");
				TutorialStage++;

                GoogleAnalyticsV4.instance.LogEvent("Tutorial", "Stage-4", "None", 0);
                break;
			case 2:
			case 5:
				TutorialStage++;
				HideAll ();
				break;
		}
	}

	void ShowHand (int i_Index)
	{
		for (int i = 0; i < Hands.Length; i++)
		{
			// An index of -1, as HideAll passes, matches no element, so every hand is turned off.
			if (i == i_Index)
			{
				Hands [ i ].SetActive (true);
			}
			else
			{
				Hands [ i ].SetActive (false);
			}
		}
	}

	void ShowDots (int i_Index)
	{
        for (int i = 0; i < Singleton<TrajectoryDesigner>.Instance.DotsTutorialStages.Length; i++)
        {
            if (i == i_Index && ShowHelperDots)
            {
                Singleton<TrajectoryDesigner>.Instance.DotsTutorialStages[i].SetActive(true);
            }
            else
            {
                Singleton<TrajectoryDesigner>.Instance.DotsTutorialStages[i].SetActive(false);
            }
        }
    }

	public void HideAll ()
	{
	    // Kills tweens whose target is this component, without completing them.
	    DOTween.Kill (this, false);

        ShowHand (-1);
        ShowDots (-1);
	}

	public void MissedPins ()
	{
        if (Singleton<DataManager>.Instance.HasDoneTutorial == false)
        {
            // Missing pins at stage 3 restarts from 0, and at stage 6 restarts from 3, so the
            // advance right after shows the aim hint again.
            if (TutorialStage == 3)
            {
                TutorialStage = 0;
            }
            else if (TutorialStage == 6)
            {
                TutorialStage = 3;
            }
            MoveToNextTutorialStage();
        }
    }

    void showTutorialText (string i_Text)
    {
        // The text changes after 0.35 s; its scale resets to 1, then yoyos twice toward 1.1 times
        // this manager's own scale.
        DOVirtual.DelayedCall(0.35f, () =>
        {
            TutorialText.text = i_Text;
            TutorialText.transform.localScale = Vector3.one;
            TutorialText.transform.DOScale(transform.localScale * 1.1f, 0.25f).SetLoops(2, LoopType.Yoyo);
        });
    }
}
