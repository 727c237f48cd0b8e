// Builds the two scenes in code from the game's classes, as Unity loads them from scene files: every
// object is made under an inactive root, the serialized references are filled, then the scene wakes.
// Plain references (labels, images, buttons, empty children) are filled in one generic way; the
// prefabs and references whose components matter are set up in Refs.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using Torretix.UI;
using UnityEngine;
using UnityEngine.UI;

public static partial class Scenes
{
	static Transform root, prefabs;
	static List<Component> singletons = new List<Component>();
	static HashSet<object> filled = new HashSet<object>();
	static readonly Assembly game = typeof(City).Assembly;

	public static int builds;

	public static void Build(string name)
	{
		builds++;
		filled.Clear();
		singletons.Clear();
		root = new GameObject(name).transform;
		root.gameObject.SetActive(false);
		prefabs = Obj("Prefabs").transform;
		prefabs.gameObject.SetActive(false);
		if (name == GameUtilities.mainMenuSceneName)
			MainMenuScene();
		else
			GameScene();
		for (int count = -1; count != filled.Count; )
		{
			count = filled.Count;
			foreach (var c in root.GetComponentsInChildren<MonoBehaviour>(true))
				Fill(c, c, 0);
		}
		foreach (var c in root.GetComponentsInChildren<MonoBehaviour>(true).Where(c => c is Window || c is IViewComposer || c is IUIContainerItem))
			MethodButtons(c);
		foreach (var window in root.GetComponentsInChildren<BaseManagementWindow>(true))
			SortHeaders(window);
		root.gameObject.SetActive(true);
	}

	/// <summary>
	/// A button (in its view when it has one) for each of the component's own parameterless
	/// actions, as the editor wires them; for windows also Close.
	/// </summary>
	static void MethodButtons(Component c)
	{
		var type = c.GetType();
		var own = type.GetInterfaces().SelectMany(i => type.GetInterfaceMap(i).TargetMethods).ToList();
		var view = Get(c, "view") as GameObject;
		// Actions that a button of the scene already calls get no second one.
		var wired = root.GetComponentsInChildren<Relay>(true).Where(r => r.target == c).Select(r => r.method).ToList();
		foreach (var m in type.GetMethods().Where(m => m.DeclaringType.Assembly == game && m.DeclaringType != typeof(Window) && m.ReturnType == typeof(void)
			&& m.GetParameters().Length == 0 && !m.IsSpecialName && !own.Contains(m) && !wired.Contains(m.Name) && !new[] { "Awake", "Start", "Open", "Show", "Close" }.Contains(m.Name)))
			Wire(c, m.Name, view != null ? view.transform : null);
		if (c is Window)
			Wire(c, "Close");
	}

	/// <summary> A new object under the parent (the scene root by default) with the components. </summary>
	public static GameObject Obj(string name, Transform parent = null, params Type[] components)
	{
		var go = new GameObject(name, typeof(RectTransform));
		go.transform.SetParent(parent ?? root, false);
		foreach (var type in components)
			go.AddComponent(type);
		// A button or toggle shows an image.
		if (go.GetComponent<Selectable>() != null && go.GetComponent<Graphic>() == null)
			go.AddComponent<Image>();
		return go;
	}

	static T Child<T>(Transform parent, string name) where T : Component
	{
		return Obj(name, parent, typeof(T)).GetComponent<T>();
	}

	/// <summary> A scene-level object; references of its type elsewhere in the scene point at it. </summary>
	static T Add<T>(string name = null, Transform parent = null) where T : Component
	{
		var c = Child<T>(parent, name ?? typeof(T).Name);
		singletons.Add(c);
		return c;
	}

	/// <summary> An inactive object that Instantiate clones; its references are filled like the scene's. </summary>
	static GameObject Prefab(string name, params Type[] components)
	{
		var go = Obj(name, prefabs, components);
		foreach (var c in go.GetComponents<MonoBehaviour>())
			Fill(c, c, 0);
		return go;
	}

	/// <summary> A button that calls the target's method, as the editor wires one (Instantiate remaps the target). </summary>
	static Button Wire(Component target, string method, Transform parent = null, string name = null)
	{
		return OnClick(Obj(name ?? method, parent ?? target.transform, typeof(Button)), target, method).GetComponent<Button>();
	}

	/// <summary>
	/// Fills the serialized fields (public or [SerializeField], declared in the game's classes) that
	/// are null, as Unity never leaves them: strings empty, lists empty, serializable classes made,
	/// components on a child named after the field (in the object's "view" when it has one; under
	/// Prefabs when the name says prefab), references to a scene-level object of that type pointing
	/// at it. What Refs makes is taken as the field's type (a GameObject or one of its components).
	/// </summary>
	static void Fill(object target, Component owner, int depth)
	{
		if (depth > 3 || !filled.Add(target))
			return;
		var parent = owner.transform;
		for (var t = target.GetType(); t != null && t.Assembly == game; t = t.BaseType)
			foreach (var f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly).OrderBy(f => f.Name != "view"))
			{
				if (!(f.IsPublic || f.IsDefined(typeof(SerializeField))) || f.IsInitOnly || f.IsNotSerialized)
					continue;
				var value = f.GetValue(target);
				if (value == null || value is UnityEngine.Object o && o == null)
				{
					string key = target.GetType().Name + "." + f.Name, baseKey = t.Name + "." + f.Name, method;
					Func<Component, object> make;
					value = Refs.TryGetValue(key, out make) || Refs.TryGetValue(baseKey, out make) ? make(owner)
						: Buttons.TryGetValue(key, out method) || Buttons.TryGetValue(baseKey, out method) ? Wire(owner, method, parent, f.Name)
						: Default(f.FieldType, f.Name, parent, depth);
					if (value is GameObject go && typeof(Component).IsAssignableFrom(f.FieldType))
						value = go.GetComponent(f.FieldType);
					else if (value is Component part && f.FieldType == typeof(GameObject))
						value = part.gameObject;
					f.SetValue(target, value);
				}
				if (f.Name == "view" && value is GameObject view)
					parent = view.transform;
				if (value != null && !(value is UnityEngine.Object) && value.GetType().Assembly == game && value.GetType().IsDefined(typeof(SerializableAttribute)))
					Fill(value, owner, depth + 1);
			}
	}

	static object Default(Type type, string name, Transform parent, int depth)
	{
		if (type == typeof(string))
			return "";
		if (type.IsArray)
		{
			// Arrays of sprites, labels, toggles and objects are indexed by the goods (StoragableType 1..4).
			var element = type.GetElementType();
			var goods = Enum.GetValues(typeof(StoragableType)).Cast<StoragableType>().Where(g => g > 0).Distinct().ToArray();
			var array = Array.CreateInstance(element, new[] { typeof(Sprite), typeof(Text), typeof(Toggle), typeof(GameObject) }.Contains(element) ? goods.Length : 0);
			for (int i = 0; i < array.Length; i++)
				array.SetValue(element == typeof(Sprite) ? SpriteBase.GetSprite(goods[i].ToString()) : Default(element, name + i, parent, depth), i);
			return array;
		}
		if (type.IsGenericType && type.GetGenericTypeDefinition() == typeof(List<>))
			return Activator.CreateInstance(type);
		if (name.IndexOf("prefab", StringComparison.OrdinalIgnoreCase) >= 0)
			parent = prefabs;
		if (type == typeof(GameObject))
		{
			// Views are shown on demand.
			var view = Obj(name, parent, typeof(Image));
			view.SetActive(!name.EndsWith("view", StringComparison.OrdinalIgnoreCase));
			return view;
		}
		if (type == typeof(Text))
			return Label(parent, name, "");
		if (!typeof(Component).IsAssignableFrom(type))
			return type.Assembly == game && type.IsDefined(typeof(SerializableAttribute)) || type.Assembly == typeof(GameObject).Assembly && !typeof(UnityEngine.Object).IsAssignableFrom(type)
				? (type.GetConstructor(Type.EmptyTypes) != null ? Activator.CreateInstance(type) : null) : null;
		var single = singletons.FirstOrDefault(type.IsInstanceOfType);
		if (single != null)
			return single;
		if (type.IsAbstract)
			return null;
		var go = Obj(name, parent);
		if (type == typeof(Transform) || type == typeof(RectTransform))
			go.AddComponent<Image>();
		var c = go.GetComponent(type) ?? go.AddComponent(type);
		if (c is Selectable && go.GetComponent<Graphic>() == null)
			go.AddComponent<Image>();
		if (c is Camera)
			((Camera)c).enabled = false;
		if (c is Button)
		{
			// A label, and a second child: the sort headers' arrow.
			Obj("label", go.transform, typeof(Text));
			Obj("arrow", go.transform);
		}
		if (c is MonoBehaviour)
			Fill(c, c, depth + 1);
		return c;
	}
}

/// <summary> Calls a method of the target when its button is pressed or its toggle changes. </summary>
public class Relay : MonoBehaviour
{
	public Component target;
	public string method;

	void Awake()
	{
		UnityEngine.Events.UnityAction call = () =>
		{
			try
			{
				target.GetType().GetMethod(method, Type.EmptyTypes).Invoke(target, null);
			}
			catch (TargetInvocationException e)
			{
				System.Runtime.ExceptionServices.ExceptionDispatchInfo.Capture(e.InnerException).Throw();
			}
		};
		if (GetComponent<Button>() != null)
			GetComponent<Button>().onClick.AddListener(call);
		else
			GetComponent<Toggle>().onValueChanged.AddListener(on => call());
	}
}
