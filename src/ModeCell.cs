/*
 * Mode selection button whose Animator bool IsSelected drives the highlight; clicks are passed to
 * PlayLevelStuff.chooseMode.
 */
using UnityEngine;
using UnityEngine.UI;

public class ModeCell : MonoBehaviour {

	public modeType myModeType;


	public ModeCell myself;

	public Animator myAnimator;

	bool isSelected;

	public void click()
	{
		PlayLevelStuff.inst.chooseMode(myself);
	}

	void OnEnable()
	{
		myAnimator.SetBool("IsSelected", isSelected);
		myAnimator.speed = isSelected ? 1f : 0f;
	}

	public void select()
	{
		SoundManager.inst.PlayClip(SoundManager.inst.btnSound,true);
		isSelected = true;

		if(myAnimator.GetBool("IsSelected"))
		{
			myAnimator.speed = 1f;
		}
		else
		{
			myAnimator.SetBool("IsSelected", true);
			myAnimator.speed = 1f;
		}

	}

	public void unselect()
	{
		isSelected = false;
		// Unselecting only freezes the animation on its current frame and leaves the bool set;
		// OnEnable restores the state from isSelected.
		myAnimator.speed = 0f;
	}
}
