/*
 * Formats a component as GameObjectUtils' full name of its GameObject, then a comma and its type
 * name, or "Invalid Component" when it is null or destroyed.
 */
using UnityEngine;

/// <summary>
/// Component 的扩展函数
/// </summary>
public static class ComponentExtension 
{
    /// <summary>
    /// 获得Component完整的名称，包含父节点的名称
    /// </summary>
    public static string GetFullName(this Component inComponent)
    {
        return GameObjectUtils.GetFullName(inComponent ? inComponent.gameObject : null) + ", " + (inComponent ? inComponent.GetType().Name : "Invalid Component");
    }
}
