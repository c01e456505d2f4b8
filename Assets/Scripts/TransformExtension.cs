/*
 * Transform shortcuts that hand child lookup by name to GameObjectUtils.FindChildByName.
 * GetChildComponent then reads component T from the child it found.
 */
using UnityEngine;

public static class TransformExtension 
{
    public static Transform FindChildByName(this Transform inTransform, string inName)
    {
        return GameObjectUtils.FindChildByName(inTransform, inName);
    }

    public static T GetChildComponent<T>(this Transform inTransform, string inName) where T : Component
    {
        var tChild = GameObjectUtils.FindChildByName(inTransform, inName);
        return tChild.GetComponent<T>();
    }
}
