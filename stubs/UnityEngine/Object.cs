// A stand-in for the Unity engine: objects, components and the scene, with only what is called.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
  public class Object
  {
    public string name;
    internal bool destroyed;

    public static bool operator ==(Object a, Object b)
    {
      bool aNull = a is null || a.destroyed, bNull = b is null || b.destroyed;
      return aNull || bNull ? aNull && bNull : ReferenceEquals(a, b);
    }
    public static bool operator !=(Object a, Object b) { return !(a == b); }
    public static implicit operator bool(Object obj) { return obj != null; }
    public override bool Equals(object other) { return this == other as Object; }
    public override int GetHashCode() { return base.GetHashCode(); }

    static GameObject Owner(Object obj) { return obj as GameObject ?? ((Component)obj).gameObject; }

    public static T Instantiate<T>(T original) where T : Object
    {
      GameObject source = Owner(original), copy = source.Clone(null);
      copy.Wake();
      return original is GameObject ? copy as T : (T)(Object)copy.components[source.components.IndexOf((Component)(Object)original)];
    }

    public static Object Instantiate(Object original, Vector3 position, Quaternion rotation)
    {
      GameObject copy = Owner(original).Clone(null);
      copy.transform.position = position;
      copy.transform.rotation = rotation;
      copy.Wake();
      return copy;
    }

    /// <summary>
    /// Unlike Unity, which destroys at the end of the frame and, for a component, removes only that
    /// component, this removes the whole object and its children at once.
    /// </summary>
    public static void Destroy(Object obj) { if (obj) { Owner(obj).Remove(); } }
    public static void DestroyImmediate(Object obj) { Destroy(obj); }
    public static void DestroyObject(Object obj) { Destroy(obj); }
    public static void DontDestroyOnLoad(Object obj) { Owner(obj).kept = true; }

    public static T[] FindObjectsOfType<T>()
    {
      return GameObject.Scene.Where(o => o.activeInHierarchy).SelectMany(o => o.components.OfType<T>()).ToArray();
    }
  }

  public class GameObject : Object
  {
    internal static List<GameObject> all = new List<GameObject>();
    internal List<Component> components = new List<Component>();
    internal bool kept, prefab;
    public string tag;
    public Transform transform;
    public bool activeSelf { get; private set; } = true;

    public GameObject(string name = "GameObject")
    {
      this.name = name;
      transform = new Transform();
      Attach(transform);
      all.Add(this);
    }

    internal static IEnumerable<GameObject> Scene { get { return all.Where(o => !o.Root.prefab).ToList(); } }
    GameObject Root { get { return transform.parent == null ? this : transform.parent.gameObject.Root; } }
    public bool activeInHierarchy { get { return activeSelf && (transform.parent == null || transform.parent.gameObject.activeInHierarchy); } }

    public void SetActive(bool value)
    {
      activeSelf = value;
      Wake();
    }

    internal void Wake()
    {
      if (!activeInHierarchy || Root.prefab) { return; }
      foreach (var behaviour in components.OfType<MonoBehaviour>().Where(b => !b.awoken).ToList())
      {
        behaviour.awoken = true;
        behaviour.Call("Awake");
      }
      foreach (var child in transform.children.ToList()) { child.gameObject.Wake(); }
    }

    internal void Remove()
    {
      destroyed = true;
      components.ForEach(c => c.destroyed = true);
      transform.children.ToList().ForEach(c => c.gameObject.Remove());
      transform.parent = null;
      all.Remove(this);
    }

    internal GameObject Clone(Transform parent)
    {
      var copy = new GameObject(name) { tag = tag, activeSelf = activeSelf };
      copy.transform.parent = parent;
      copy.transform.position = transform.position;
      copy.transform.rotation = transform.rotation;
      foreach (var component in components.Skip(1))
      {
        var clone = (Component)Activator.CreateInstance(component.GetType());
        for (Type type = component.GetType(); type.Assembly != typeof(Object).Assembly || type.BaseType != typeof(Object); type = type.BaseType)
        {
          // Public fields are copied by reference, so an array such as Monster.guide is shared
          // with the original. Unity's Instantiate instead gives the copy its own serialized
          // values.
          foreach (var field in type.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.DeclaredOnly)) { field.SetValue(clone, field.GetValue(component)); }
        }
        copy.Attach(clone);
      }
      transform.children.ForEach(child => child.gameObject.Clone(copy.transform));
      return copy;
    }

    void Attach(Component component)
    {
      component.gameObject = this;
      components.Add(component);
    }

    public T AddComponent<T>() where T : Component, new()
    {
      foreach (RequireComponent require in typeof(T).GetCustomAttributes(typeof(RequireComponent), true))
      {
        if (GetComponent(require.type) == null) { Attach((Component)Activator.CreateInstance(require.type)); }
      }
      var component = new T();
      Attach(component);
      Wake();
      return component;
    }

    public T GetComponent<T>() { return components.OfType<T>().FirstOrDefault(); }
    public Component GetComponent(Type type) { return components.FirstOrDefault(type.IsInstanceOfType); }
    public Component[] GetComponents(Type type) { return components.Where(type.IsInstanceOfType).ToArray(); }
    public T[] GetComponentsInChildren<T>()
    {
      // Unlike Unity's default, which skips inactive objects, this also collects components of
      // inactive children.
      return components.OfType<T>().Concat(transform.children.SelectMany(c => c.gameObject.GetComponentsInChildren<T>())).ToArray();
    }
  }

  public class Component : Object
  {
    public GameObject gameObject;
    public Transform transform { get { return gameObject.transform; } }
    public T GetComponent<T>() { return gameObject.GetComponent<T>(); }
    public T[] GetComponents<T>() { return gameObject.components.OfType<T>().ToArray(); }
  }

  public class Transform : Component
  {
    internal List<Transform> children = new List<Transform>();
    Transform parentTransform;
    public Vector3 position;
    public Quaternion rotation;

    public Transform parent
    {
      get { return parentTransform; }
      set
      {
        parentTransform?.children.Remove(this);
        parentTransform = value;
        value?.children.Add(this);
      }
    }

    /// <summary>
    /// Matches a direct child's name only; Unity's Find also takes paths separated by '/'.
    /// </summary>
    public Transform Find(string childName) { return children.FirstOrDefault(c => c.gameObject.name == childName); }
    public Transform FindChild(string childName) { return Find(childName); }
    public void Rotate(Vector3 eulers) { rotation.eulerAngles += eulers; }
  }

  public class MonoBehaviour : Component
  {
    internal bool awoken, started;
    List<IEnumerator> coroutines = new List<IEnumerator>();

    internal void Call(string method)
    {
      GetType().GetMethod(method, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic)?.Invoke(this, null);
    }

    public void StartCoroutine(IEnumerator routine)
    {
      IEnumerator steps = Steps(routine);
      if (steps.MoveNext()) { coroutines.Add(steps); }
    }

    static IEnumerator Steps(IEnumerator routine)
    {
      while (routine.MoveNext())
      {
        float end = routine.Current is WaitForSeconds wait ? Time.time + wait.seconds : 0;
        do { yield return null; } while (Time.time < end);
      }
    }

    public void StopAllCoroutines() { coroutines.Clear(); }

    internal bool Busy { get { return coroutines.Count > 0 || !started; } }

    // One frame of the engine for this behaviour: Start before the first Update, then the coroutines.
    internal void Frame(bool update)
    {
      if (destroyed || !gameObject.activeInHierarchy) { return; }
      if (!update && !started)
      {
        started = true;
        Call("Start");
      }
      if (!update || !started) { return; }
      Call("Update");
      coroutines.ToList().ForEach(c => { if (!c.MoveNext()) { coroutines.Remove(c); } });
    }
  }
}
