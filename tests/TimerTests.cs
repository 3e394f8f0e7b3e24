/*
 * Checks CoroutineManager delays and repeats against the time step passed to Player.Frame, and
 * that keys cancel or replace pending timers.
 */
using UnityEngine;
using Xunit;

public class TimerTests : GameTest
{
    [Fact]
    public void Timers_RunOnTheFrameClock()
    {
        Start();
        int frame = 0, time = 0, realTime = 0, repeat = 0;
        CoroutineManager.Instance.DelayFrame(() => frame++);
        CoroutineManager.Instance.DelayTime(1, () => time++);
        CoroutineManager.Instance.DelayRealTime(2, () => realTime++);
        CoroutineManager.Instance.Repeat(1, 2, () => repeat++);
        Assert.Equal(0, frame);
        // Traced: at 0.5 s only the frame delay has run; at 1 s the one-second delay and the first
        // repeat run; at 2 s the real-time delay and the second repeat run; after that nothing
        // more runs because Repeat stops after two runs.
        Player.Frame(0.5f);
        Assert.Equal((1, 0, 0, 0), (frame, time, realTime, repeat));
        Player.Frame(0.5f);
        Assert.Equal((1, 1, 0, 1), (frame, time, realTime, repeat));
        Player.Frame(1);
        Assert.Equal((1, 1, 1, 2), (frame, time, realTime, repeat));
        Player.Frame(1);
        Assert.Equal((1, 1, 1, 2), (frame, time, realTime, repeat));
    }

    [Fact]
    public void Timers_KeyCancelsAndReplaces()
    {
        Start();
        string runs = "";
        CoroutineManager.Instance.DelayTime(1, () => runs += "a", "key");
        // Remove by key cancels "a" before it runs.
        CoroutineManager.Instance.Remove("key");
        CoroutineManager.Instance.DelayFrame(() => runs += "b", "other");
        // Reusing the key "other" replaces the pending frame delay "b", so only "c" runs.
        CoroutineManager.Instance.DelayTime(1, () => runs += "c", "other");
        Player.Frame(1);
        Assert.Equal("c", runs);
    }
}
