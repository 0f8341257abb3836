/*
 * Lazily creates one GameObject carrying component T for each closed type T, keeps it across scene
 * loads, and stops creating it once the application quits.
 */
using UnityEngine;

namespace NetWork.Infrastructure
{
    public class Singleton<T> : MonoBehaviour where T : MonoBehaviour
    {
        private static T _instance;

        private static bool _applicationIsQuitting = false;

        protected Singleton() { }

        public static T Instance
        {
            get
            {
                // Unity's == treats a destroyed component as null, so a destroyed instance is
                // recreated on the next access unless quitting has started; after quit this
                // returns null.
                if(_instance == null && !_applicationIsQuitting)
                    _instance = Create();

                return _instance;
            }
        }

        private static T Create()
        {
            var go      = new GameObject(typeof(T).Name, typeof(T));
            DontDestroyOnLoad(go);
            return go.GetComponent<T>();
        }

        protected virtual void OnApplicationQuit()
        {
            _applicationIsQuitting = true;

            if(_instance == null)
                return;

            Destroy(_instance.gameObject);
            _instance = null;
        }

        protected virtual void OnDestory()
        {
            _applicationIsQuitting = true;
        }
    }
}
