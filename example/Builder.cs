/*
 * Builds scene objects, UI elements, colliders and assets from code. Each helper creates its
 * object under the given parent and returns the object or component the caller sets up next.
 * Label, Picture and Button all go through Ui, so every UI element starts with a RectTransform,
 * while Make and Particles create objects with plain transforms.
 */
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

/// <summary>
/// Small helpers that make objects as the editor would place them in a scene.
/// </summary>
public static class Builder
{
    public static GameObject Make(string i_Name, Transform i_Parent, Vector3 i_LocalPosition = default(Vector3), bool i_Active = true)
    {
        GameObject go = new GameObject(i_Name);
        // Passing false keeps the local transform, so the position set next is relative to the
        // parent. A null parent leaves the object at the scene root.
        go.transform.SetParent(i_Parent, false);
        go.transform.localPosition = i_LocalPosition;
        go.SetActive(i_Active);
        return go;
    }

    public static GameObject Ui(string i_Name, Transform i_Parent, bool i_Active = true)
    {
        // The RectTransform is given at creation, so the object never has a plain Transform, which
        // the UI components added by callers need.
        GameObject go = new GameObject(i_Name, typeof(RectTransform));
        go.transform.SetParent(i_Parent, false);
        go.SetActive(i_Active);
        return go;
    }

    public static Text Label(string i_Name, Transform i_Parent, string i_Text = "")
    {
        Text text = Ui(i_Name, i_Parent).AddComponent<Text>();
        text.text = i_Text;
        return text;
    }

    public static Image Picture(string i_Name, Transform i_Parent, Sprite i_Sprite = null)
    {
        Image image = Ui(i_Name, i_Parent).AddComponent<Image>();
        image.sprite = i_Sprite;
        return image;
    }

    /// <summary>
    /// A button with its click sound; i_OnClick are the persistent calls the scene wires to it.
    /// </summary>
    public static Button Button(string i_Name, Transform i_Parent, params UnityAction[] i_OnClick)
    {
        GameObject go = Ui(i_Name, i_Parent);
        go.AddComponent<Image>();
        Button button = go.AddComponent<Button>();
        // Every action in i_OnClick becomes an onClick listener, so one click runs them all. With
        // none, the button reacts only through components added to it later.
        foreach (UnityAction action in i_OnClick)
        {
            button.onClick.AddListener(action);
        }
        go.AddComponent<PlayButtonSound>().Button = button;
        return button;
    }

    public static T Add<T>(this GameObject i_GameObject) where T : Component
    {
        return i_GameObject.AddComponent<T>();
    }

    public static BoxCollider Box(GameObject i_GameObject, Vector3 i_Size, bool i_IsTrigger)
    {
        BoxCollider box = i_GameObject.AddComponent<BoxCollider>();
        box.size = i_Size;
        box.isTrigger = i_IsTrigger;
        return box;
    }

    public static Material Material(string i_Name)
    {
        return new Material { name = i_Name };
    }

    public static Sprite Sprite(string i_Name)
    {
        return new Sprite { name = i_Name, texture = new Texture2D(64, 64) { name = i_Name } };
    }

    public static AudioClip Clip(string i_Name)
    {
        return AudioClip.Create(i_Name);
    }

    public static ParticleSystem Particles(string i_Name, Transform i_Parent)
    {
        return Make(i_Name, i_Parent).AddComponent<ParticleSystem>();
    }
}
