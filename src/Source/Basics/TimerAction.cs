/*
 * Runs one-shot callbacks after a delay. TimerAction holds the seconds left and the action.
 * TimerActionManager keeps them in a static list, and Update subtracts elapsed time and runs each
 * action that has run out.
 */
using System;
using System.Collections.Generic;

namespace PhoenixForce.Source.Basics
{
    public class TimerAction
    {
        public float secondsLeft;
        public Action action;

        public TimerAction(float seconds, Action action)
        {
            secondsLeft = seconds;
            this.action = action;
        }
    }

    public static class TimerActionManager
    {
        static List<TimerAction> actions = new List<TimerAction>();

        public static void NewAction(TimerAction timerAction)
        {
            actions.Add(timerAction);
        }

        public static void Update(float deltaSeconds)
        {
            // A snapshot lets callbacks add or clear actions during the pass. The Contains check
            // skips any removed earlier in the same pass. Actions added here first count down on
            // the next Update.
            foreach (TimerAction timerAction in actions.ToArray())
            {
                if (!actions.Contains(timerAction))
                    continue;

                timerAction.secondsLeft -= deltaSeconds;
                if (timerAction.secondsLeft <= 0)
                {
                    // Removal comes first, so an action that throws or re-enters Update is not run
                    // twice.
                    actions.Remove(timerAction);
                    timerAction.action();
                }
            }
        }

        public static void Clear()
        {
            actions.Clear();
        }
    }
}
