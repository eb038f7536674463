/*
 * Marks fields and properties of a MonoBehaviour with child paths. Init then fills each marked
 * field by finding that child under the behaviour's transform, taking either a component of the
 * field's type or the child's GameObject.
 */
using UnityEngine;
using System;
using System.Reflection;

[AttributeUsage(
	AttributeTargets.Property |
	AttributeTargets.Field)]
public class PathAttribute : Attribute
{
    public PathAttribute(bool isComponent = true, string TargetName = "")
    {
        this.m_isComponent = isComponent;
        // An empty TargetName means the child is found by the field name instead.
        m_findWithFieldName = TargetName == string.Empty;
        if (!m_findWithFieldName)
        {
            m_TargetName = TargetName;
        }
    }
    public PathAttribute(string TargetName, bool isComponent = true)
    {
        this.m_isComponent = isComponent;
        m_findWithFieldName = TargetName == string.Empty;
        if (!m_findWithFieldName)
        {
            m_TargetName = TargetName;
        }
    }
	public string m_TargetName
    {
        get;
        set;
    }
    public bool m_isComponent
    {
        get;
        set;
    }
    public bool m_findWithFieldName
    {
        get;
        set;
    }
    public static void Init( MonoBehaviour mb ,  string path = "")
    {
        Type type = mb.GetType();
        // DeclaredOnly leaves out inherited fields, so only fields declared on the concrete type
        // are filled. Properties are never read here.
        FieldInfo[] fs =  type.GetFields( BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.Public | BindingFlags.DeclaredOnly);
        foreach (FieldInfo f in fs)
        {
            Attribute[] attrs = f.GetCustomAttributes(typeof(PathAttribute),false) as Attribute[];
            if(attrs != null && attrs.Length >0)
            {
                PathAttribute at = attrs[0] as PathAttribute;
                object obj = null;
                if (at.m_isComponent)
				{
                    // The child name is path plus the field name with every "m_" removed. For
                    // example, field m_label with path "Panel/" looks up "Panel/label".
                    obj = mb.transform.FindChild( path +  ( at.m_findWithFieldName ? f.Name.Replace("m_", string.Empty) : at.m_TargetName)).GetComponent(f.FieldType);
                }
				else
				{
					obj = mb.transform.FindChild( path +  ( at.m_findWithFieldName ? f.Name.Replace("m_", string.Empty) : at.m_TargetName)).gameObject;
				}
                f.SetValue(mb, obj);
            }
        }
    }
}
