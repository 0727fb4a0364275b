// A plain stand-in for Unity, not the engine: its player loop (Start, Update, coroutines) and the
// handle through which the host program runs it, as the Unity player would.
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
    public class Coroutine
    {
        internal MonoBehaviour itsOwner;
        internal IEnumerator itsRoutine;
        internal int itsFrame;
        internal float itsWakeTime;
        internal Func<bool> itsWaitCondition;
        internal bool isDone;

        /// <summary>
        /// Runs the routine to its next yield and notes what it waits for.
        /// </summary>
        internal void Step()
        {
            itsFrame = EngineHost.itsFrame;
            itsWaitCondition = null;
            itsWakeTime = 0f;
            if (!itsRoutine.MoveNext())
            {
                isDone = true;
            }
            else if (itsRoutine.Current is WaitForSeconds theWait)
            {
                itsWakeTime = Time.time + theWait.itsSeconds;
            }
            else if (itsRoutine.Current is WaitWhile theWhile)
            {
                itsWaitCondition = theWhile.itsCondition;
            }
        }

        internal bool IsReady()
        {
            return itsFrame < EngineHost.itsFrame && itsWakeTime <= Time.time && (itsWaitCondition == null || !itsWaitCondition());
        }
    }

    public class WaitForSeconds
    {
        internal readonly float itsSeconds;

        public WaitForSeconds(float theSeconds)
        {
            itsSeconds = theSeconds;
        }
    }

    public class WaitWhile
    {
        internal readonly Func<bool> itsCondition;

        public WaitWhile(Func<bool> theCondition)
        {
            itsCondition = theCondition;
        }
    }

    public static class Time
    {
        public static float time { get; internal set; }

        /// <summary>
        /// In Unity, deltaTime is the measured length of the last frame. Here every frame lasts
        /// exactly FrameTime, and time grows by that step from the second frame on.
        /// </summary>
        public static float deltaTime => EngineHost.FrameTime;
    }

    public static class EngineHost
    {
        public const float FrameTime = 1f / 60f;

        internal static readonly List<Transform> itsRoots = new List<Transform>();
        internal static readonly List<MonoBehaviour> itsBehaviours = new List<MonoBehaviour>();
        private static readonly List<Coroutine> itsCoroutines = new List<Coroutine>();
        internal static int itsFrame;

        public static bool QuitRequested { get; internal set; }

        /// <summary>
        /// Empties the scene and the engine's state; the data folder holds PlayerPrefs and the
        /// game's files.
        /// </summary>
        public static void Reset(string theDataPath, bool isEditor, string theVersion)
        {
            itsRoots.Clear();
            itsBehaviours.Clear();
            itsCoroutines.Clear();
            itsFrame = 0;
            Time.time = 0f;
            QuitRequested = false;
            Input.Reset();
            AudioListener.volume = 1f;
            Application.persistentDataPath = theDataPath;
            Application.isEditor = isEditor;
            Application.version = theVersion;
        }

        public static IEnumerable<Transform> Roots => itsRoots;

        /// <summary>
        /// One frame: the pending Starts (with those of components made meanwhile), the Updates,
        /// then the coroutines that are due.
        /// </summary>
        public static void RunFrame()
        {
            if (0 < itsFrame)
            {
                Time.time += FrameTime;
            }
            itsFrame++;
            bool isStarting = true;
            while (isStarting)
            {
                isStarting = false;
                foreach (MonoBehaviour theBehaviour in itsBehaviours.ToArray())
                {
                    if (!theBehaviour.isStarted && !theBehaviour.isDestroyed && theBehaviour.isActiveAndEnabled)
                    {
                        theBehaviour.isStarted = true;
                        isStarting = true;
                        theBehaviour.Call("Start");
                    }
                }
            }
            // Unity also sends messages such as FixedUpdate, LateUpdate and OnEnable, but this
            // loop only ever calls Start and Update.
            foreach (MonoBehaviour theBehaviour in itsBehaviours.ToArray())
            {
                if (theBehaviour.isStarted && !theBehaviour.isDestroyed && theBehaviour.isActiveAndEnabled)
                {
                    theBehaviour.Call("Update");
                }
            }
            foreach (Coroutine theCoroutine in itsCoroutines.ToArray())
            {
                if (!theCoroutine.isDone && theCoroutine.IsReady())
                {
                    theCoroutine.Step();
                }
            }
            itsCoroutines.RemoveAll(theCoroutine => theCoroutine.isDone);
            Input.EndFrame();
        }

        public static void MovePointer(Vector3 theScreenPoint)
        {
            Input.mousePosition = theScreenPoint;
        }

        /// <summary>
        /// Presses or releases a mouse button for the next frame.
        /// </summary>
        public static void SetButton(int theButton, bool isPressed)
        {
            (isPressed ? Input.itsDown : Input.itsUp)[theButton] = true;
        }

        internal static Coroutine StartCoroutine(MonoBehaviour theOwner, IEnumerator theRoutine)
        {
            Coroutine theCoroutine = new Coroutine { itsOwner = theOwner, itsRoutine = theRoutine };
            itsCoroutines.Add(theCoroutine);
            theCoroutine.Step();
            return theCoroutine;
        }

        internal static void StopCoroutines(Component theOwner)
        {
            foreach (Coroutine theCoroutine in itsCoroutines)
            {
                if (theCoroutine.itsOwner == theOwner)
                {
                    theCoroutine.isDone = true;
                }
            }
        }

        /// <summary>
        /// Every component of type T in the scene, in hierarchy order.
        /// </summary>
        internal static IEnumerable<T> FindAll<T>(IEnumerable<Transform> theTransforms) where T : Component
        {
            foreach (Transform theTransform in theTransforms)
            {
                foreach (Component theComponent in theTransform.gameObject.itsComponents)
                {
                    if (theComponent is T theFound)
                    {
                        yield return theFound;
                    }
                }
                foreach (T theFound in FindAll<T>(theTransform.itsChildren))
                {
                    yield return theFound;
                }
            }
        }
    }
}
