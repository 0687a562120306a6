using System;
using System.Linq;
using System.Reflection;
using UnityEngine;
using Xunit;

// The engine's state and the game's statics are static, as in the program: tests run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>A fresh start of the program, driven with the example's commands.</summary>
public abstract class Scene
{
	protected Scene()
	{
		Engine.Reset();
		foreach (var field in typeof(StartGame).Assembly.GetTypes().SelectMany(t => t.GetFields(BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic)).Where(f => !f.IsInitOnly))
			field.SetValue(null, field.FieldType.IsValueType ? Activator.CreateInstance(field.FieldType) : null);
	}

	protected static void Open(params string[] commands)
	{
		Program.Open();
		Do(commands.Prepend("wait 0.02").ToArray());
	}

	protected static void Do(params string[] commands)
	{
		foreach (var command in commands)
			Program.Command(command);
	}

	protected static GameObject Find(string name) => Engine.Objects.First(o => o.name == name);

	protected static T Get<T>(string name) => Find(name).GetComponent<T>();

	protected static bool Shown(string name) => Find(name).activeInHierarchy;
}
