using System;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>Each test starts from an empty world with the example's scenes registered.</summary>
public abstract class World : IDisposable
{
	protected World()
	{
		Engine.Reset();
		Scenes.Register();
	}

	// No script may have thrown on the way.
	public void Dispose() => Assert.Equal(0, Engine.Errors);

	protected static void Play(string line) => Program.Play(line);

	protected static T[] All<T>() where T : UnityEngine.Object => UnityEngine.Object.FindObjectsOfType<T>();

	protected static string Shown(string label) => All<Text>().Single(t => t.name == label).text;

	protected static T Get<T>(object target, string field) => (T)Prefabs.Field(target, field).GetValue(target);

	protected static void Near(Vector3 expected, Vector3 actual, float within = 0.01f) =>
		Assert.True((expected - actual).magnitude < within, $"expected {expected.x}, {expected.y}, {expected.z}; was {actual.x}, {actual.y}, {actual.z}");
}
