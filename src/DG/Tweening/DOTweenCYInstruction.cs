/*
 * Coroutine wait objects tied to one DOTween tween: Unity polls keepWaiting each frame and resumes
 * the coroutine once it turns false. Every variant stops waiting when the tween is no longer
 * active, so a killed tween releases the coroutine even if its condition never came true.
 */
using UnityEngine;

namespace DG.Tweening
{
    public static class DOTweenCYInstruction
    {
        public class WaitForCompletion : CustomYieldInstruction
        {
            private readonly Tween t;
            public WaitForCompletion(Tween tween)
            {
                t = tween;
            }

            public override bool keepWaiting => t.active && !t.IsComplete();
        }

        public class WaitForRewind : CustomYieldInstruction
        {
            private readonly Tween t;
            public WaitForRewind(Tween tween)
            {
                t = tween;
            }

            /// <summary>
            /// Waits until the tween has played and is back at its start: position 0.5 with no
            /// completed loops gives 0.5 × 1 &gt; 0 and keeps waiting, while a rewind to 0 gives 0
            /// and ends it.
            /// </summary>
            public override bool keepWaiting => t.active && (!t.playedOnce || (t.position * (t.CompletedLoops() + 1)) > 0);
        }

        public class WaitForKill : CustomYieldInstruction
        {
            private readonly Tween t;
            public WaitForKill(Tween tween)
            {
                t = tween;
            }

            public override bool keepWaiting => t.active;
        }

        public class WaitForElapsedLoops : CustomYieldInstruction
        {
            private readonly Tween t;
            private readonly int elapsedLoops;
            public WaitForElapsedLoops(Tween tween, int elapsedLoops)
            {
                t = tween;
                this.elapsedLoops = elapsedLoops;
            }

            public override bool keepWaiting => t.active && t.CompletedLoops() < elapsedLoops;
        }

        public class WaitForPosition : CustomYieldInstruction
        {
            private readonly Tween t;
            private readonly float position;
            public WaitForPosition(Tween tween, float position)
            {
                t = tween;
                this.position = position;
            }

            /// <summary>
            /// Scales position by completed loops plus one: position 0.4 after one loop gives 0.8,
            /// so a target of 1.0 still waits.
            /// </summary>
            public override bool keepWaiting => t.active && (t.position * (t.CompletedLoops() + 1)) < position;
        }

        public class WaitForStart : CustomYieldInstruction
        {
            private readonly Tween t;
            public WaitForStart(Tween tween)
            {
                t = tween;
            }

            public override bool keepWaiting => t.active && !t.playedOnce;
        }
    }
}
