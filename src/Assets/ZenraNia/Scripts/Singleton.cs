/*
 * Lazy MonoBehaviour singleton: the first read searches the scene with FindObjectOfType and caches
 * the result in m_instance. If none exists, it logs an error and returns null.
 */
using UnityEngine;

namespace ZenraNia
{
    public class Singleton<T> : MonoBehaviour where T : MonoBehaviour
    {
        protected static T m_instance;

        public static T instance
        {
            get
            {
                if (m_instance == null)
                {
                    m_instance = (T)FindObjectOfType(typeof(T));

                    if (m_instance == null)
                    {
                        Debug.LogError("An instance of " + typeof(T) +  " is needed in the scene, but there is none.");
                    }
                }
                return m_instance;
            }
        }
    }
}
