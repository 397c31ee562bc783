/*
 * Runs jjAction blueprints on bare GameObjects after Engine.Reset and steps time with Engine.Wait,
 * checking the results through callback logs and transform values. The tests cover the order of a
 * sequence's steps on two objects sharing one blueprint, how a finite ping-pong counts its legs,
 * and where each easing finishes.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using Xunit;

/// <summary>The tween rules that windows, cards and fades rest on.</summary>
public class JjActionTests
{
    [Fact]
    public void SequenceRunsItsActionsInOrderAndCompletesAfterTheLast()
    {
        Engine.Reset();
        var log = new List<string>();
        GameObject a = new GameObject("A"), b = new GameObject("B");
        jjAction.EmptyCallback onWait = () => log.Add("wait");
        jjAction.Blueprint first = jjAction.Wait(0.8f).setOnComplete(onWait);
        jjAction.Blueprint bp = jjAction.Sequence(first,
            jjAction.ScaleTo(new Vector3(2, 2, 1), 0.5f).setOnComplete(() => log.Add("scale")),
            jjAction.Sequence(jjAction.Wait(0).setOnComplete(() => log.Add("inner"))).setOnComplete(() => log.Add("nested")))
            .setOnComplete(() => log.Add("done"));
        // One blueprint is started on two objects; each object runs the steps by itself, and both
        // objects take each step in the same frames.
        jjAction.AddAction(a, bp);
        jjAction.AddAction(b, bp);

        Engine.Wait(0.7f);
        Assert.Empty(log);
        Engine.Wait(0.4f); // past the placeholder duration of 1, mid-scale
        Assert.Equal(new[] { "wait", "wait" }, log);
        Assert.True(a.transform.localScale.x > 1 && a.transform.localScale.x < 2);
        // By 1.6 s everything is done: both scale steps finish together, then each object's
        // zero-length inner sequence and outer completion run, a's before b's.
        Engine.Wait(0.5f);
        Assert.Equal(new[] { "wait", "wait", "scale", "scale", "inner", "nested", "done", "inner", "nested", "done" }, log);
        Assert.True(a.transform.localScale == new Vector3(2, 2, 1) && b.transform.localScale == new Vector3(2, 2, 1));
        // Running the blueprint leaves its steps' own callbacks as they were set.
        Assert.Same(onWait, first.onComplete);
        // A finished action leaves no jjAction component behind.
        Assert.Empty(a.GetComponents<jjAction>());
    }

    [Fact]
    public void FinitePingPongCountsOutAndBackAsOneAndEndsAtTheStart()
    {
        Engine.Reset();
        float last = -1, max = 0;
        int passes = 0;
        bool done = false;
        jjAction.AddAction(new GameObject("V"), jjAction.ValueFromTo(0, 10, 0.25f, v => { last = v; max = Math.Max(max, v); })
            .setRepeatType(jjAction.RepeatType.FinitePingPong).setRepetitions(2)
            .setOnRepeatComplete(() => passes++).setOnComplete(() => done = true));

        // Two repetitions of an out-and-back make four 0.25 s legs, 1 s in all: not done at 0.9 s,
        // done by 1.2 s, with onRepeatComplete firing once per leg.
        Engine.Wait(0.9f);
        Assert.False(done);
        Engine.Wait(0.3f);
        Assert.True(done);
        Assert.Equal(4, passes);
        Assert.Equal(10f, max);
        // The last value set is the start value, 0.
        Assert.Equal(0f, last);
    }

    [Fact]
    public void EveryEasingEndsOnTheTargetValue()
    {
        Engine.Reset();
        var go = new GameObject("E");
        var ends = new Dictionary<jjAction.EaseType, float>();
        foreach (jjAction.EaseType e in Enum.GetValues<jjAction.EaseType>())
            jjAction.AddAction(go, jjAction.ValueFromTo(0, 10, 0.3f, v => ends[e] = v, e));

        Engine.Wait(0.5f);
        // Eleven ease types, all past their 0.3 s by 0.5 s.
        Assert.Equal(11, ends.Count);
        foreach (var pair in ends) Assert.True(Math.Abs(pair.Value - 10) < 1e-5, pair.Key + " ends at " + pair.Value);
    }
}
