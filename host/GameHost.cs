// The start: does the engine's part that Unity's player would do. It registers the scenes, loads
// "UIScene", runs frames and reads typed touches from standard input (see README.md).
using System;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using Sydelio.Common;
using UnityEngine;
using UnityEngine.UI;

public static class GameHost
{
	/// <summary>The app is in the background (a `pause` line not yet followed by `resume`).</summary>
	static bool s_Paused;

	public static void Main(string[] args)
	{
		Start();
		string line;
		while ((line = Console.In.ReadLine()) != null)
		{
			if (!Execute(line))
				return;
		}
		Quit();
	}

	/// <summary>The boot step: registers the scenes, loads the first one through the game's loading overlay and runs its first seconds.</summary>
	public static void Start()
	{
		Scenes.Register();
		Service<LoadingController>.Instance.LoadUIScene();
		EngineLoop.Run(3f);
	}

	/// <summary>Runs one typed line; false when the player quits.</summary>
	public static bool Execute(string line)
	{
		var parts = line.Trim().Split((char[])null, StringSplitOptions.RemoveEmptyEntries);
		if (parts.Length == 0)
			return true;
		try
		{
			switch (parts[0])
			{
				case "tap":
					Tap(parts[1]);
					break;
				case "type":
					string rest = line.TrimStart().Substring(parts[0].Length).TrimStart().Substring(parts[1].Length);
					TypeText(parts[1], rest.Length > 0 ? rest.Substring(1) : rest);
					break;
				case "touch":
					Input.mousePosition = new Vector3(float.Parse(parts[1], CultureInfo.InvariantCulture), float.Parse(parts[2], CultureInfo.InvariantCulture));
					Input.SetMouseButton(0, true);
					break;
				case "release":
					Input.SetMouseButton(0, false);
					break;
				case "call":
					Call(parts[1], parts.Skip(2).ToArray());
					break;
				case "wait":
					EngineLoop.Run(float.Parse(parts[1], CultureInfo.InvariantCulture));
					break;
				case "show":
					Console.WriteLine(parts[1] + " = " + Show(parts[1]));
					break;
				case "pause":
					EngineLoop.SendApplicationPause(true);
					s_Paused = true;
					break;
				case "resume":
					EngineLoop.SendApplicationPause(false);
					s_Paused = false;
					break;
				case "quit":
					Quit();
					return false;
				default:
					Console.WriteLine("unknown command: " + parts[0]);
					break;
			}
		}
		catch (Exception e)
		{
			Console.WriteLine("error: " + (e is TargetInvocationException && e.InnerException != null ? e.InnerException : e));
		}
		if (!Application.IsQuitting)
			return true;
		Quit();
		return false;
	}

	/// <summary>
	/// As the player closes the app: every object gets its OnDisable and OnDestroy. An app in the
	/// background is ended by the OS as it is, with neither.
	/// </summary>
	static void Quit()
	{
		if (!s_Paused)
			EngineLoop.Reset();
	}

	/// <summary>A player's touch on the button at that path.</summary>
	public static void Tap(string path)
	{
		var go = GameObject.FindByPath(path);
		if (go == null)
			throw new ArgumentException("no object at " + path);
		var button = go.GetComponent<Button>();
		if (button == null)
			throw new ArgumentException("no button at " + path);
		if (!go.activeInHierarchy || !button.interactable)
		{
			Console.WriteLine("not tappable: " + path);
			return;
		}
		button.onClick.Invoke();
	}

	/// <summary>A player's text typed into the field at that path; leaving the field ends the edit.</summary>
	public static void TypeText(string path, string text)
	{
		var go = GameObject.FindByPath(path);
		var field = go != null ? go.GetComponent<InputField>() : null;
		if (field == null)
			throw new ArgumentException("no input field at " + path);
		if (!go.activeInHierarchy || !field.interactable)
		{
			Console.WriteLine("not typeable: " + path);
			return;
		}
		field.text = text;
		field.DeactivateInputField();
	}

	/// <summary>A public method of the scene's object of that type, as a button wired in the inspector calls it.</summary>
	public static object Call(string typeAndMethod, string[] args)
	{
		int dot = typeAndMethod.LastIndexOf('.');
		var type = FindType(typeAndMethod.Substring(0, dot));
		string name = typeAndMethod.Substring(dot + 1);
		var method = type.GetMethods(BindingFlags.Public | BindingFlags.Instance | BindingFlags.Static)
			.First(m => m.Name == name && m.GetParameters().Length == args.Length);
		var values = method.GetParameters().Select((p, i) => Convert(args[i], p.ParameterType)).ToArray();
		return method.Invoke(method.IsStatic ? null : SceneObject(type), values);
	}

	/// <summary>The text at a path, or the value of TYPE.MEMBER[.MEMBER...].</summary>
	public static string Show(string what)
	{
		var go = what.Contains('/') || FindTypeOrNull(what.Split('.')[0]) == null ? GameObject.FindByPath(what) : null;
		if (go != null)
		{
			var text = go.GetComponent<Text>();
			return text != null ? text.text : (go.activeInHierarchy ? "active" : "inactive");
		}
		var names = what.Split('.');
		var type = FindType(names[0]);
		object value = null;
		for (int i = 1; i < names.Length; i++)
		{
			var flags = BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Static | BindingFlags.Instance | BindingFlags.FlattenHierarchy;
			var field = type.GetField(names[i], flags);
			var property = field == null ? type.GetProperty(names[i], flags) : null;
			bool isStatic = field != null ? field.IsStatic : property != null && property.GetGetMethod(true).IsStatic;
			if (i == 1 && !isStatic)
				value = SceneObject(type);
			if (field == null && property == null)
				throw new ArgumentException("no member " + names[i] + " in " + type.Name);
			value = field != null ? field.GetValue(isStatic ? null : value) : property.GetValue(isStatic ? null : value);
			if (value == null)
				return "null";
			type = value.GetType();
		}
		var page = value as Component;
		return page != null ? page.name : System.Convert.ToString(value, CultureInfo.InvariantCulture);
	}

	static object SceneObject(Type type)
	{
		if (typeof(UnityEngine.Object).IsAssignableFrom(type))
		{
			var found = UnityEngine.Object.FindObjectOfType(type, true);
			if (found != null)
				return found;
		}
		var instance = type.GetProperty("Instance", BindingFlags.Public | BindingFlags.Static | BindingFlags.FlattenHierarchy);
		if (instance != null)
			return instance.GetValue(null);
		throw new ArgumentException("no " + type.Name + " in the scene");
	}

	static object Convert(string value, Type type)
	{
		if (type.IsEnum)
			return Enum.Parse(type, value);
		return System.Convert.ChangeType(value, type, CultureInfo.InvariantCulture);
	}

	static Type FindType(string name)
	{
		var type = FindTypeOrNull(name);
		if (type == null)
			throw new ArgumentException("no type " + name);
		return type;
	}

	static Type FindTypeOrNull(string name)
	{
		return typeof(GameHost).Assembly.GetTypes().FirstOrDefault(t => t.FullName == name)
			?? typeof(GameHost).Assembly.GetTypes().FirstOrDefault(t => t.Name == name);
	}
}
