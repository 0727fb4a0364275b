// A plain stand-in for Unity, not the engine: its objects, components and their hierarchy.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using System.Runtime.ExceptionServices;

namespace UnityEngine
{
    [AttributeUsage(AttributeTargets.Field)]
    public class SerializeField : Attribute
    {
    }

    public enum Space
    {
        World,
        Self
    }

    public class Object
    {
        public string name { get; set; }

        internal bool isDestroyed;

        /// <summary>
        /// True while the object exists, as in Unity.
        /// </summary>
        public static implicit operator bool(Object theObject)
        {
            return theObject != null && !theObject.isDestroyed;
        }

        /// <summary>
        /// Only components are destroyed here: they leave their GameObject and stop their coroutines.
        /// </summary>
        public static void Destroy(Object theObject)
        {
            Component theComponent = theObject as Component;
            // Unity puts off the actual destruction until after the current Update loop, sends
            // OnDestroy, and for a GameObject also removes its components and children. Here the
            // flag is set at once, no OnDestroy is sent, and a destroyed GameObject is only
            // flagged, keeping its place in the scene and its components.
            theObject.isDestroyed = true;
            if (theComponent != null)
            {
                theComponent.gameObject.itsComponents.Remove(theComponent);
                EngineHost.StopCoroutines(theComponent);
            }
        }

        /// <summary>
        /// Copies the object with its children; the copy is awoken at once when it is active.
        /// </summary>
        public static GameObject Instantiate(GameObject theOriginal, Vector3 thePosition, Quaternion theRotation, Transform theParent)
        {
            GameObject theCopy = theOriginal.Copy(theParent);
            theCopy.name = theOriginal.name + "(Clone)";
            theCopy.transform.position = thePosition;
            theCopy.transform.eulerAngles = theRotation.eulerAngles;
            theCopy.AwakeTree();
            return theCopy;
        }
    }

    public class GameObject : Object
    {
        internal readonly List<Component> itsComponents = new List<Component>();
        private bool isActiveSelf = true;

        public Transform transform { get; }

        public GameObject(string theName)
        {
            name = theName;
            transform = new Transform { gameObject = this };
            itsComponents.Add(transform);
            EngineHost.itsRoots.Add(transform);
        }

        public bool activeSelf => isActiveSelf;

        public bool activeInHierarchy => isActiveSelf && (transform.parent == null || transform.parent.gameObject.activeInHierarchy);

        public void SetActive(bool theValue)
        {
            bool wasActive = activeInHierarchy;
            isActiveSelf = theValue;
            // Unlike Unity, no OnEnable or OnDisable is sent. Activating only awakes the
            // behaviours that have not yet been awoken.
            if (!wasActive)
            {
                AwakeTree();
            }
            else if (!activeInHierarchy)
            {
                StopTree();
            }
        }

        public T AddComponent<T>() where T : Component
        {
            return (T)AddComponent(typeof(T));
        }

        public Component AddComponent(Type theType)
        {
            Component theComponent = (Component)Activator.CreateInstance(theType);
            theComponent.gameObject = this;
            itsComponents.Add(theComponent);
            AwakeTree();
            return theComponent;
        }

        public T GetComponent<T>()
        {
            foreach (Component theComponent in itsComponents)
            {
                if (theComponent is T theFound)
                {
                    return theFound;
                }
            }
            return default(T);
        }

        /// <summary>
        /// Awakes the components of an active object that have not been awoken, then its children,
        /// in hierarchy order.
        /// </summary>
        internal void AwakeTree()
        {
            if (!activeInHierarchy)
            {
                return;
            }
            foreach (Component theComponent in itsComponents.ToArray())
            {
                if (theComponent is MonoBehaviour theBehaviour && !theBehaviour.isAwoken && !theBehaviour.isDestroyed)
                {
                    theBehaviour.isAwoken = true;
                    EngineHost.itsBehaviours.Add(theBehaviour);
                    theBehaviour.Call("Awake");
                }
            }
            foreach (Transform theChild in transform.itsChildren.ToArray())
            {
                theChild.gameObject.AwakeTree();
            }
        }

        private void StopTree()
        {
            foreach (Component theComponent in itsComponents)
            {
                EngineHost.StopCoroutines(theComponent);
            }
            foreach (Transform theChild in transform.itsChildren)
            {
                theChild.gameObject.StopTree();
            }
        }

        internal GameObject Copy(Transform theParent)
        {
            GameObject theCopy = new GameObject(name);
            theCopy.isActiveSelf = isActiveSelf;
            theCopy.transform.SetParent(theParent, false);
            theCopy.transform.localPosition = transform.localPosition;
            theCopy.transform.eulerAngles = transform.eulerAngles;
            foreach (Component theComponent in itsComponents)
            {
                if (theComponent != transform)
                {
                    theCopy.itsComponents.Add(theComponent.Copy(theCopy));
                }
            }
            foreach (Transform theChild in transform.itsChildren)
            {
                theChild.gameObject.Copy(theCopy.transform);
            }
            return theCopy;
        }
    }

    public class Component : Object
    {
        public GameObject gameObject { get; internal set; }

        public Transform transform => gameObject.transform;

        public T GetComponent<T>()
        {
            return gameObject.GetComponent<T>();
        }

        /// <summary>
        /// Engine components copy all their settings.
        /// </summary>
        internal virtual Component Copy(GameObject theOwner)
        {
            Component theCopy = (Component)MemberwiseClone();
            theCopy.gameObject = theOwner;
            return theCopy;
        }
    }

    public class Behaviour : Component
    {
        public bool enabled { get; set; } = true;

        public bool isActiveAndEnabled => enabled && gameObject.activeInHierarchy;
    }

    public class MonoBehaviour : Behaviour
    {
        internal bool isAwoken;
        internal bool isStarted;

        public Coroutine StartCoroutine(IEnumerator theRoutine)
        {
            return EngineHost.StartCoroutine(this, theRoutine);
        }

        public Coroutine StartCoroutine(string theMethodName)
        {
            return StartCoroutine(theMethodName, null);
        }

        public Coroutine StartCoroutine(string theMethodName, object theValue)
        {
            MethodInfo theMethod = GetType().GetMethod(theMethodName, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
            object[] theArguments = theMethod.GetParameters().Length == 0 ? null : new object[] { theValue };
            return StartCoroutine((IEnumerator)Invoke(theMethod, theArguments));
        }

        public void StopAllCoroutines()
        {
            EngineHost.StopCoroutines(this);
        }

        public static void print(object theMessage)
        {
            Console.WriteLine(theMessage);
        }

        /// <summary>
        /// Calls a message such as Awake, Start or Update when the script has it.
        /// </summary>
        internal void Call(string theMessage)
        {
            MethodInfo theMethod = GetType().GetMethod(theMessage, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, Type.EmptyTypes);
            if (theMethod != null)
            {
                Invoke(theMethod, null);
            }
        }

        private object Invoke(MethodInfo theMethod, object[] theArguments)
        {
            try
            {
                return theMethod.Invoke(this, theArguments);
            }
            catch (TargetInvocationException theException)
            {
                // Unity logs an exception thrown by a script's message and goes on with the frame.
                // Here the script's own exception is rethrown with its stack trace, so it escapes
                // RunFrame.
                ExceptionDispatchInfo.Capture(theException.InnerException).Throw();
                throw;
            }
        }

        /// <summary>
        /// A copy gets the public and [SerializeField] fields of the original; the others keep
        /// their initial values.
        /// </summary>
        internal override Component Copy(GameObject theOwner)
        {
            MonoBehaviour theCopy = (MonoBehaviour)Activator.CreateInstance(GetType());
            theCopy.gameObject = theOwner;
            theCopy.enabled = enabled;
            for (Type theType = GetType(); theType != typeof(MonoBehaviour); theType = theType.BaseType)
            {
                foreach (FieldInfo theField in theType.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    if (theField.IsPublic || theField.IsDefined(typeof(SerializeField)))
                    {
                        // Unity deep-copies serialized arrays, lists and plain classes, and
                        // redirects references that point inside the copied object to the copy.
                        // This stub assigns each field's value as it is, so the copy shares arrays
                        // and lists with the original and still points at the original's objects.
                        theField.SetValue(theCopy, theField.GetValue(this));
                    }
                }
            }
            return theCopy;
        }
    }

    /// <summary>
    /// Positions add up along the parents; rotations are the object's own turn about z, which is
    /// all a 2D scene uses, and are not passed on to children.
    /// </summary>
    public class Transform : Component
    {
        internal readonly List<Transform> itsChildren = new List<Transform>();

        public Vector3 localPosition { get; set; }

        public Vector3 eulerAngles { get; set; }

        public Transform parent { get; private set; }

        public int childCount => itsChildren.Count;

        public Vector3 position
        {
            get => parent == null ? localPosition : parent.position + localPosition;
            set => localPosition = parent == null ? value : value - parent.position;
        }

        public Transform GetChild(int theIndex)
        {
            return itsChildren[theIndex];
        }

        /// <summary>
        /// Finds a child by name, inactive ones too.
        /// </summary>
        public Transform Find(string theName)
        {
            // Unity's Find also follows paths such as a/b into grandchildren; this one only
            // matches the exact name of a direct child.
            return itsChildren.Find(theChild => theChild.gameObject.name == theName);
        }

        public void SetParent(Transform theParent, bool worldPositionStays)
        {
            Vector3 thePosition = position;
            (parent == null ? EngineHost.itsRoots : parent.itsChildren).Remove(this);
            parent = theParent;
            (parent == null ? EngineHost.itsRoots : parent.itsChildren).Add(this);
            if (worldPositionStays)
            {
                position = thePosition;
            }
        }

        /// <summary>
        /// Moves along the object's own axes, turned by its rotation.
        /// </summary>
        public void Translate(Vector3 theTranslation)
        {
            float theAngle = eulerAngles.z * Mathf.Deg2Rad;
            float theCos = (float)Math.Cos(theAngle);
            float theSin = (float)Math.Sin(theAngle);
            Translate(new Vector3(theTranslation.x * theCos - theTranslation.y * theSin, theTranslation.x * theSin + theTranslation.y * theCos, theTranslation.z), Space.World);
        }

        public void Translate(Vector3 theTranslation, Space theSpace)
        {
            if (theSpace == Space.Self)
            {
                Translate(theTranslation);
            }
            else
            {
                position += theTranslation;
            }
        }
    }
}
