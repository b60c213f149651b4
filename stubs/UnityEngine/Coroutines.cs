// Stand-in for the engine's (UnityEngine) coroutine and time types: yield instructions, Coroutine,
// AsyncOperation and Time. Runtime.cs resumes coroutines at the points the engine does.
using System;

namespace UnityEngine
{
    public class YieldInstruction
    {
    }

    public sealed class Coroutine : YieldInstruction
    {
        internal bool done;
    }

    public sealed class WaitForSeconds : YieldInstruction
    {
        internal readonly float seconds;

        public WaitForSeconds(float seconds) { this.seconds = seconds; }
    }

    public sealed class WaitForEndOfFrame : YieldInstruction
    {
    }

    /// <summary>
    /// Unlike Unity's CustomYieldInstruction, this one does not implement IEnumerator.
    /// </summary>
    public abstract class CustomYieldInstruction
    {
        public abstract bool keepWaiting { get; }
    }

    /// <summary>
    /// This derives from YieldInstruction here; in Unity it is a CustomYieldInstruction.
    /// </summary>
    public sealed class WaitForSecondsRealtime : YieldInstruction
    {
        internal readonly float seconds;

        public WaitForSecondsRealtime(float time) { seconds = time; }
    }

    public sealed class WaitUntil : CustomYieldInstruction
    {
        private readonly Func<bool> predicate;

        public WaitUntil(Func<bool> predicate) { this.predicate = predicate; }

        public override bool keepWaiting => !predicate();
    }

    public sealed class WaitWhile : CustomYieldInstruction
    {
        private readonly Func<bool> predicate;

        public WaitWhile(Func<bool> predicate) { this.predicate = predicate; }

        public override bool keepWaiting => predicate();
    }

    /// <summary>A scene load; it activates at the end of a frame once allowSceneActivation is true.</summary>
    public class AsyncOperation : YieldInstruction
    {
        internal string sceneName;
        internal int requestFrame;

        public bool allowSceneActivation { get; set; } = true;
        public bool isDone { get; internal set; }
    }

    public static class Time
    {
        public static float deltaTime => Runtime.inFixedStep ? fixedDeltaTime : Runtime.deltaTime;
        public static float unscaledDeltaTime => Runtime.unscaledDeltaTime;
        public static float time => Runtime.inFixedStep ? Runtime.fixedTime : Runtime.time;
        public static float timeScale { get; set; } = 1;
        public static float fixedDeltaTime { get; set; } = 0.02f;
    }
}
