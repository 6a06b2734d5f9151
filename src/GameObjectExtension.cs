/*
 * Extension methods that walk a transform hierarchy: one finds a descendant by tag, the other sets
 * the layer of descendants but not of the parent itself.
 */
using UnityEngine;

public static class GameObjectExtension
{
  public static GameObject FindChildWithTag(this GameObject gameObj, string tag, bool isRecursive = true)
  {
    // search immediate children first
    foreach (Transform child in gameObj.transform)
    {
      if (child.CompareTag(tag))
      {
        return child.gameObject;
      }
    }

    // Every immediate child is checked before any recursion, so a tagged direct child wins over a
    // deeper match under an earlier sibling.
    if (isRecursive)
    {
      // didn't find it in immediate children - go deeper
      foreach (Transform child in gameObj.transform)
      {
        GameObject foundSpecial = FindChildWithTag(child.gameObject, tag, isRecursive);
        if (foundSpecial != null)
        {
          return foundSpecial;
        }
      }
    }

    // we don't have a special child
    return null;
  }

  public static void SetChildrensLayer(this GameObject parent, int layer, bool isRecursive = true)
  {
    foreach (Transform transform in parent.transform)
    {
      transform.gameObject.layer = layer;

      if (isRecursive)
      {
        // The default isRecursive applies here, which is true in this branch anyway.
        SetChildrensLayer(transform.gameObject, layer);
      }
    }
  }

}
