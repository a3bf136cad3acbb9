/*
 * Instantiates prefabs, optionally under a parent, and walks the loaded scene hierarchy to find
 * objects or components. Scene searches start from each root object returned by FindObjectsOfType
 * and recurse depth-first through children. Results are yielded lazily, so the walk runs only as
 * the sequence is enumerated. FindObjectsOfType skips inactive objects, so inactive roots and
 * everything under them are never visited. Inactive children of an active root are still walked
 * through their transforms.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using DRARITEC.Unity.Extensions;
using UnityEngine;

namespace DRARITEC.Unity
{
  public static class GameObjectUtils
  {
    public static GameObject InstantiatePrefab(GameObject prefab, Transform parent)
    {
        GameObject instantiatedObject = GameObject.Instantiate(prefab);

        if (parent != null)
        {
            // Сразу вычисляет локальные координаты.
            instantiatedObject.transform.Reparent(parent);
        }
        return instantiatedObject;
    }

    public static GameObject InstantiatePrefab(GameObject prefab)
    {
        return GameObject.Instantiate(prefab);
    }

    public static T InstantiatePrefab<T>(T prefab) where T : MonoBehaviour
    {
        return GameObject.Instantiate(prefab);
    }

    public static T InstantiatePrefab<T>(T prefab, Transform parent) where T : MonoBehaviour
    {
        T i = GameObject.Instantiate(prefab);
        
        if (parent != null)
        {
            // Сразу вычисляет локальные координаты.
            i.transform.Reparent(parent);
        }

        return i;
    }

    /// <summary>
    /// When the component is missing, this logs and returns null, but the instantiated object stays
    /// in the scene.
    /// </summary>
    public static T InstantiatePrefabAndGetComponent<T>(GameObject prefab, Transform parent = null) where T : Component
    {
        var instantiatedObject = InstantiatePrefab(prefab, parent);
        var component = instantiatedObject.GetComponent<T>();

        if (component != null)
        {
            return component;
        }

        Debug.LogError(String.Format("Couldn't find any components of type \"{0}\" on \"{1}\"!", typeof(T), prefab.name));
        return default(T);
    }
    
    public static IEnumerable<T> FindComponentsInScene<T>()
    {
      return FindComponentsInScene(typeof(T)).Cast<T>();
    }
    
    public static IEnumerable<Component> FindComponentsInScene(Type t)
    {
      // Component types are filtered directly by GetComponents(t). Other types, such as
      // interfaces, go to the second branch, which tests every component with IsInstanceOfType.
      if (typeof(UnityEngine.Object).IsAssignableFrom(t))
      {
        // Each matching object has GetComponents called twice, once in the predicate and once in
        // the loop below.
        var predicate = (Func<GameObject, bool>) (x => x.GetComponents(t).Length != 0);
        foreach (var go in FindObjectsInScene(predicate))
        {
          foreach (Component c in go.GetComponents(t))
            yield return c;
        }
      }
      else
      {
        // Every object goes through; the IsInstanceOfType check below picks the components.
        var predicate = (Func<GameObject, bool>) (x => true);
        foreach (var go in FindObjectsInScene(predicate))
        {
          foreach (Component c in go.GetComponents(typeof(Component)))
          {
            if (t.IsInstanceOfType(c))
              yield return c;
          }
        }
      }
    }

    public static IEnumerable<GameObject> FindObjectsInScene(Func<GameObject, bool> predicate)
    {
      foreach (GameObject go in UnityEngine.Object.FindObjectsOfType(typeof(GameObject)))
      {
        // Only root objects start a walk, so each object is reached once, through its root's
        // recursion.
        if (go.transform.parent != null)
          continue;
        foreach (var x in FindObjects(go, predicate))
          yield return x;
      }
    }

    public static IEnumerable<GameObject> FindObjects(GameObject root, Func<GameObject, bool> predicate)
    {
      // Pre-order: an object is yielded before any of its children, and children are visited by
      // index.
      if (predicate.Invoke(root))
        yield return root;
      int i = 0;
      int c = root.transform.childCount;
      while (i < c)
      {
        foreach (var x in FindObjects(root.transform.GetChild(i).gameObject, predicate))
          yield return x;
        ++i;
      }
    }
  }
}
