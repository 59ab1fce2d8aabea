/*
 * Shows the frames of the playing clip on a SpriteRenderer at the clip's framesPerSec. A clip that
 * doesn't loop stays on its last frame and raises finishedAnim once when it ends.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class SimpleAnimator : MonoBehaviour
{
	[Serializable]
	public class Anim
	{
		public string name;
		public float framesPerSec = 10;
		public bool loop;
		public Sprite[] frames;
	}

	public SpriteRenderer spriteRenderer;
	public List<Anim> animations = new List<Anim>();

	public event Action finishedAnim;

	Dictionary<string, Anim> anims;
	Anim current;
	float time;
	bool finished;

	public void init()
	{
		anims = new Dictionary<string, Anim>();
		foreach (Anim a in animations)
		{
			anims[a.name] = a;
		}
	}

	public void Play(string name)
	{
		if (anims == null)
		{
			init();
		}
		current = anims[name];
		time = 0;
		finished = false;
		if (current.frames.Length > 0)
		{
			spriteRenderer.sprite = current.frames[0];
		}
	}

	public void Stop()
	{
		current = null;
	}

	public bool IsCurrentAnim(string name)
	{
		return current != null && current.name == name;
	}

	void Update()
	{
		if (current == null || finished)
		{
			return;
		}
		time += Time.deltaTime;
		int frame = (int)(time * current.framesPerSec);
		if (!current.loop && frame >= current.frames.Length)
		{
			// a handler may Play another clip, which then starts untouched
			finished = true;
			if (finishedAnim != null)
			{
				finishedAnim();
			}
		}
		else if (current.frames.Length > 0)
		{
			spriteRenderer.sprite = current.frames[frame % current.frames.Length];
		}
	}
}
