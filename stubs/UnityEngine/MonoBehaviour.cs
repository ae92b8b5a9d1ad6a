// Stand-in for Unity's engine (UnityEngine): MonoBehaviour, the base of the game's scripts. Its
// life-cycle methods (Awake, OnEnable, Start, FixedUpdate, Update, LateUpdate, OnDisable,
// OnDestroy, OnApplicationPause, OnApplicationQuit) are found by name, public or not, and called
// by Engine; Invoke and coroutines are run by Engine.Step.
using System.Collections;

namespace UnityEngine
{
    public class MonoBehaviour : Behaviour
    {
        internal bool coreAwoken;
        internal bool coreStarted;

        // OnEnable was called and OnDisable not since: the object is active and this is enabled.
        internal bool coreEnabledCalled;

        /// <summary>Calls the method (no parameters, public or not) after time seconds.</summary>
        public void Invoke(string methodName, float time)
        {
            Engine.AddInvoke(this, methodName, time);
        }

        /// <summary>Drops the method's pending Invokes.</summary>
        public void CancelInvoke(string methodName)
        {
            Engine.CancelInvoke(this, methodName);
        }

        public bool IsInvoking(string methodName)
        {
            return Engine.HasInvoke(this, methodName);
        }

        /// <summary>Runs the routine at once up to its first yield.</summary>
        public Coroutine StartCoroutine(IEnumerator routine)
        {
            return CoreCoroutines.Start(this, routine, null);
        }

        /// <summary>
        /// Starts the method (public or not) with the value as its argument; StopCoroutine(name)
        /// stops the ones started this way.
        /// </summary>
        public Coroutine StartCoroutine(string methodName, object value = null)
        {
            var method = CoreReflection.FindMethod(GetType(), methodName, 1);
            if (method == null)
            {
                Debug.LogError("Coroutine '" + methodName + "' couldn't be started!");
                return null;
            }
            object[] args = method.GetParameters().Length == 0 ? null : new object[] { value };
            IEnumerator routine;
            try
            {
                routine = (IEnumerator)CoreReflection.Invoke(method, this, args);
            }
            catch (System.Exception e)
            {
                Engine.LogException(e);
                return null;
            }
            return CoreCoroutines.Start(this, routine, methodName);
        }

        public void StopCoroutine(string methodName)
        {
            CoreCoroutines.StopByName(this, methodName);
        }

        public void StopAllCoroutines()
        {
            CoreCoroutines.StopAll(this);
        }
    }
}
