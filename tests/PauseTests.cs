/*
 * Checks that Escape pauses the hero. While paused, walking and jumping keys leave it at the
 * origin with its script, box collider and renderer off and its body Static. A second Escape
 * restores all of these, and walking moves it again.
 */
using UnityEngine;
using Xunit;

public class PauseTests : EngineTest
{
    [Fact]
    public void EscapeFreezesAndHidesThePlayerThenGivesItBack()
    {
        var player = Hero();
        var body = player.GetComponent<Rigidbody2D>();
        var box = player.GetComponent<BoxCollider2D>();
        Host.Run(2);

        Host.Tap(KeyCode.Escape);
        Host.Hold(KeyCode.D, 10);
        Host.Tap(KeyCode.Space);
        Assert.Equal(Vector3.zero, player.transform.position);
        Assert.False(player.enabled || box.enabled || player.GetComponent<Renderer>().enabled);
        Assert.Equal(RigidbodyType2D.Static, body.bodyType);

        Host.Tap(KeyCode.Escape);
        Host.Hold(KeyCode.D, 10);
        Assert.True(player.transform.position.x > 0.5f);
        Assert.True(player.enabled && box.enabled && player.GetComponent<Renderer>().enabled);
        Assert.Equal(RigidbodyType2D.Dynamic, body.bodyType);
    }
}
