/*
 * Fetches a MonoBehaviour component and, when it is missing, logs an error naming the type with
 * the object as context, still returning null.
 */
using UnityEngine;

public static class ExtGameObject
{
    public static T SafeGetComponent<T>(this Transform obj) where T : MonoBehaviour
    {
        return SafeGetComponent<T>(obj.gameObject);
    }
    public static T SafeGetComponent<T>(this GameObject obj) where T : MonoBehaviour
    {
        var ret = obj.GetComponent<T>();
        if (ret == null)
            Debug.LogError("No component found of type " + typeof(T), obj);
        return ret;
    }
}
