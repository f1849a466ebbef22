/*
 * Keeps the first instance of T alive across scene loads and exposes it as Instance; any later
 * copy destroys its own GameObject in Awake.
 */
using UnityEngine;

namespace Project.Utility
{
    public class Singleton<T> : MonoBehaviour where T : MonoBehaviour
    {
        public static T Instance { get; private set; }

        public virtual void Awake()
        {
            if (Instance != null)
            {
                Destroy(gameObject);
            }
            else
            {
                Instance = this as T;
                DontDestroyOnLoad(this);
            }
        }
    }
}
