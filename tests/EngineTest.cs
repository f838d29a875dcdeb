using System;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>Base of every test: the engine's static state is cleared before each one.</summary>
public abstract class EngineTest : IDisposable
{
    protected EngineTest() => Host.Reset();
    public void Dispose() => Host.Reset();

    /// <summary>A new object in the running scene, with a tag and a position.</summary>
    protected static GameObject Make(string name, Vector3 position = default, string tag = "Untagged", Transform parent = null)
    {
        var go = new GameObject(name) { tag = tag };
        if (parent != null) go.transform.parent = parent;
        go.transform.position = position;
        return go;
    }

    /// <summary>A square trigger box of the given size.</summary>
    protected static GameObject Trigger(string name, Vector3 position, Transform parent = null, float size = 1f)
    {
        var go = Make(name, position, parent: parent);
        Host.Set(go.AddComponent<BoxCollider2D>(), "isTrigger", true, "size", new Vector2(size, size));
        return go;
    }

    /// <summary>The hero on its own layer (8), with the camera and pause its scripts find.</summary>
    protected static PlayerController Hero(Vector3 position = default, int hitPoints = 3, float minY = -100f)
    {
        Level.Camera(minY);
        var player = Level.Player(position, hitPoints);
        Level.Pause(player);
        player.gameObject.layer = 8;
        return player;
    }
}
