using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

public static class Extensions
{
    #region Callbacks

    public static void InvokeSafe(this Action i_Action)
    {
        if (i_Action != null)
        {
            i_Action();
        }
    }

    public static void InvokeSafe<T>(this Action<T> i_Action, T i_Value)
    {
        if (i_Action != null)
        {
            i_Action(i_Value);
        }
    }

    public static void InvokeSafe(this UnityEvent i_Event)
    {
        if (i_Event != null)
        {
            i_Event.Invoke();
        }
    }

    public static void AddListener(this Button i_Button, UnityAction i_Action)
    {
        i_Button.onClick.AddListener(i_Action);
    }

    public static void RemoveListener(this Button i_Button, UnityAction i_Action)
    {
        i_Button.onClick.RemoveListener(i_Action);
    }

    #endregion

    #region Errors

    /// <summary>
    /// Logs the exception and sends it as an "Exception" analytics event, as DataManager's catch
    /// blocks do.
    /// </summary>
    public static void Process(this Exception i_Exception, string i_ClassName, string i_MethodName)
    {
        string errorMsg = string.Format("{0}-{1} - Error:{2}  Stack:{3}", i_ClassName, i_MethodName, i_Exception.Message, i_Exception.StackTrace);
        Debug.LogError(errorMsg);
        GoogleAnalyticsV4.instance.LogEvent("Exception", string.Format("{0}-{1}", i_ClassName, i_MethodName), errorMsg, 0);
    }

    #endregion

    #region Values

    public static string SetColor(this string i_Text, Color i_Color)
    {
        return string.Format("<color=#{0}>{1}</color>", ColorUtility.ToHtmlStringRGB(i_Color), i_Text);
    }

    public static int ToInt(this bool i_Value)
    {
        return i_Value ? 1 : 0;
    }

    public static bool ToBoolean(this int i_Value)
    {
        return i_Value != 0;
    }

    public static Vector3 Change(this Vector3 i_Vector, float? x = null, float? y = null, float? z = null)
    {
        return new Vector3(x ?? i_Vector.x, y ?? i_Vector.y, z ?? i_Vector.z);
    }

    public static string Reverse(this string i_Text)
    {
        char[] chars = i_Text.ToCharArray();
        Array.Reverse(chars);
        return new string(chars);
    }

    /// <summary>
    /// An empty list throws, as a null one does.
    /// </summary>
    public static string ToCommaSeparateList(this IEnumerable<string> i_Values)
    {
        if (!i_Values.Any())
        {
            throw new ArgumentException("The list is empty");
        }
        return string.Join(",", i_Values);
    }

    public static Sprite ConvertToSprite(this Texture2D i_Texture)
    {
        return Sprite.Create(i_Texture, new Rect(0, 0, i_Texture.width, i_Texture.height), new Vector2(0.5f, 0.5f));
    }

    #endregion

    #region Hierarchy

    /// <summary>
    /// Keeps the local position, so the object takes the same place under its new parent.
    /// </summary>
    public static void SetParent(this Component i_Component, Transform i_Parent)
    {
        i_Component.transform.SetParent(i_Parent, false);
    }

    /// <summary>
    /// Searches the scene, or only below i_GameObject when i_SearchScene is false, for the first
    /// object with the tag, and returns its component T.
    /// </summary>
    public static T FindObjectTag<T>(this GameObject i_GameObject, string i_Tag, bool i_IncludeInactive = false, bool i_SearchScene = true) where T : Component
    {
        foreach (Transform candidate in candidates(i_GameObject, i_IncludeInactive, i_SearchScene))
        {
            if (candidate.CompareTag(i_Tag) && candidate.GetComponent<T>() != null)
            {
                return candidate.GetComponent<T>();
            }
        }
        return null;
    }

    /// <summary>
    /// Searches the scene, or only below i_GameObject when i_SearchScene is false, for the first
    /// object with the name.
    /// </summary>
    public static GameObject FindObject(this GameObject i_GameObject, string i_Name, bool i_IncludeInactive = false, bool i_SearchScene = true)
    {
        foreach (Transform candidate in candidates(i_GameObject, i_IncludeInactive, i_SearchScene))
        {
            if (candidate.name == i_Name)
            {
                return candidate.gameObject;
            }
        }
        return null;
    }

    private static IEnumerable<Transform> candidates(GameObject i_GameObject, bool i_IncludeInactive, bool i_SearchScene)
    {
        if (!i_SearchScene)
        {
            return i_GameObject.GetComponentsInChildren<Transform>(i_IncludeInactive).Where(t => t != i_GameObject.transform);
        }
        return UnityEngine.Object.FindObjectsOfType<Transform>();
    }

    #endregion
}
