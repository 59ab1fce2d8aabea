/*
 * Runs the round flow. When both spawners report a created character, it raises allReadyEvent and
 * counts down 3, 2, 1 with one second between. It then shows "GO!", raises roundStartedEvent and
 * hides the text 0.6 seconds later. In versus, RoundOver clears the given spawner's ready flag and
 * raises roundOverEvent. In co-op, the round, once started, is never ended here.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class GameRound : MonoBehaviour
{
    public static GameRound inst;
    public Spawner leftSpawner;
    public Spawner rightSpawner;

    bool leftReady, rightReady;
    public event System.Action allReadyEvent;
    public event System.Action roundStartedEvent;
    public event System.Action roundOverEvent;
    [Space(20)]
    public AudioClip countDownSound;
    public AudioClip startRoundSound;
    bool roundOn;
    public Text countDownText;
    private void Awake()
    {
        inst = this;
    }
    void Start()
    {
        roundOn = false;
        countDownText.gameObject.SetActive(false);
        leftSpawner.chCreatedEvent += onLeftCharCreated;
        rightSpawner.chCreatedEvent += onRightCharCreated;
    }
    void onLeftCharCreated(Character ch)
    {
        leftReady = true;
    }
    void onRightCharCreated(Character ch)
    {
        rightReady = true;
    }
    void Update()
    {
        // In co-op, a running round needs no further checks.
        if (Mode.inst.getCurrModeType().Equals(modeType.coop) && roundOn) { return; }

        if (!roundOn && leftReady && rightReady)
        {
            if(Mode.inst.getCurrModeType().Equals(modeType.coop))
            {
                // Co-op survival time starts counting here, before the countdown.
                Match.inst.startCountingCoopTime();
            }
            // Setting roundOn first stops Update from starting the countdown again on the next
            // frame.
            roundOn = true;
            if (allReadyEvent != null) { allReadyEvent(); }
            StartCoroutine(countDown(3));
        }
    }
    IEnumerator countDown(float seconds)
    {
        countDownText.gameObject.SetActive(true);

        // A start of 3 shows 3, 2 and 1, each with a sound and a one-second wait.
        while (seconds > 0)
        {
            countDownText.text = seconds.ToString("0");
            seconds--;
            SoundManager.inst.PlayClip(countDownSound);
            yield return new WaitForSeconds(1);
        }

        countDownText.text = "GO!";
        if (roundStartedEvent != null) { roundStartedEvent(); }
        SoundManager.inst.PlayClip(startRoundSound);
        yield return new WaitForSeconds(0.6f);

        countDownText.gameObject.SetActive(false);
    }
    public void RoundOver(Spawner chOwner)
    {
        // Ignored when no round is running, so a repeated call cannot raise roundOverEvent twice.
        if (!roundOn) { return; }
        if (Mode.inst.getCurrModeType().Equals(modeType.coop)) { return; }

        // Clearing the flag makes the next countdown wait until that spawner creates a character
        // again.
        if (chOwner.Equals(leftSpawner)) { leftReady = false; }
        else if (chOwner.Equals(rightSpawner)) { rightReady = false; }
        else { Debug.Log("ERROR! Very wrong!"); }

        roundOn = false;
        if (roundOverEvent != null) { roundOverEvent(); }
    }
}
