using UnityEngine;

public static class GameObjectUtils
{
    /// <summary>
    /// Searches the whole hierarchy below inTransform, depth first, for the first child of that name.
    /// </summary>
    public static Transform FindChildByName(Transform inTransform, string inName)
    {
        for (int i = 0; i < inTransform.childCount; i++)
        {
            Transform tChild = inTransform.GetChild(i);
            if (tChild.name == inName)
                return tChild;
            tChild = FindChildByName(tChild, inName);
            if (tChild != null)
                return tChild;
        }
        return null;
    }

    /// <summary>
    /// Names from the root down, joined by '/'.
    /// </summary>
    public static string GetFullName(GameObject inGameObject)
    {
        if (inGameObject == null)
            return string.Empty;
        Transform tParent = inGameObject.transform.parent;
        return tParent == null ? inGameObject.name : GetFullName(tParent.gameObject) + "/" + inGameObject.name;
    }
}
