/*
 * Gives each test a fresh Game through the field initializer and drives it with the same text
 * actions that standard input would give. It then checks the public scene objects or the returned
 * status line. Play reaches live play: start, then 61 frames so the one-second intro runs out,
 * then the first jump. The numbers rest on 1/60-second frames; e.g. pipes move 4.5 units a second
 * once play starts, so 60 frames carry the first pipe from 3.84 to -0.66.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.Playables;
using Xunit;

// The jobs through the example's scene and actions; one class, so that its tests run one at a time on
// the engine's global scene.
public class JobTests
{
    readonly Game game = new Game();

    Rigidbody2D Body => game.player.GetComponent<Rigidbody2D>();
    bool Dead => game.player.GetComponent<PlayerLogic>().IsDead();
    Vector3 Pipe(int index) => game.pipes.GetChild(index).position;

    string Play(params string[] actions) => Act(new[] { "start", "frames 61", "jump" }.Concat(actions).ToArray());

    /// <summary>
    /// Aggregate keeps only the status of the last action; with no actions it returns the empty
    /// seed.
    /// </summary>
    string Act(params string[] actions) => actions.Aggregate("", (status, action) => game.Act(action)); // the last status

    [Fact]
    public void StartPlaysTheIntroOnceThenHidesIt()
    {
        Act("start");
        Assert.Equal(1.0f, Time.timeScale);
        Assert.Equal(PlayState.Playing, game.intro.state);
        // 40 + 25 = 65 frames pass the 60 the intro needs, so it has run out and gone. The second
        // start did not replay it, or it would be only 25 frames into a new run and still shown.
        Act("frames 40", "start", "frames 25");
        Assert.False(game.intro.gameObject.activeSelf);
    }

    [Fact]
    public void FirstJumpStartsPlayOnlyOnceTheIntroIsHidden()
    {
        // A jump during the intro is ignored: no sound plays, so the status ends with an empty
        // played list.
        Assert.EndsWith("played ", Act("start", "jump"));
        Assert.Equal(RigidbodyType2D.Static, Body.bodyType);
        Assert.EndsWith("played jump", Act("frames 61", "jump"));
        Assert.Equal(RigidbodyType2D.Dynamic, Body.bodyType);
        Assert.Equal(8.0f, Body.velocity.y);
    }

    [Fact]
    public void JumpInPlaySetsVelocityUp()
    {
        Assert.EndsWith("played jump", Play("frames 30", "jump"));
        Assert.Equal(8.0f, Body.velocity.y);
    }

    [Fact]
    public void HeightIsKeptOnScreen()
    {
        Play("frames 120");
        // The exact -3.23 after 120 frames of falling, and 4.6 after repeated jumps, show the
        // height held at these bounds rather than passing them.
        Assert.Equal(-3.23f, game.player.transform.position.y);
        Act("jump", "frames 20", "jump", "frames 20", "jump", "frames 20", "jump", "frames 20", "jump", "frames 20");
        Assert.Equal(4.6f, game.player.transform.position.y);
    }

    [Fact]
    public void PipesSpawnAtOnceThenEachIntervalInPlay()
    {
        Assert.Equal(3.84f, Pipe(0).x);
        Play("frames 85");
        // 85 frames is under the 90 that the 1.5-second interval takes, so the second pipe only
        // comes within the next 10.
        Assert.Equal(1, game.pipes.childCount);
        Act("frames 10");
        Assert.Equal(2, game.pipes.childCount);
        Assert.InRange(Pipe(1).y, -1.5f, 1.5f);
    }

    [Fact]
    public void PipesMoveLeftAndGoOffScreen()
    {
        Play("frames 60");
        Assert.Equal(-0.66f, Pipe(0).x, 2);
        Act("frames 45");
        // After 105 frames the first pipe would be near 3.84 - 4.5 × 1.75 = -4.04, so it is gone;
        // the pipe spawned at 90 frames remains.
        Assert.Equal(1, game.pipes.childCount);
    }

    [Fact]
    public void CheckPointAddsOneToTheScore()
    {
        // The check point scores even before start.
        Assert.EndsWith("played point", Act("point"));
        Assert.Equal("1", game.score.text);
    }

    [Fact]
    public void PipeHitKillsAndFreezesPlay()
    {
        Assert.EndsWith("played death", Play("frames 30", "hit"));
        Assert.True(Dead);
        Assert.Equal(RigidbodyType2D.Static, Body.bodyType);
        Assert.True(game.gameover.gameObject.activeSelf);
        Assert.Equal(PlayState.Playing, game.gameover.state);
        Assert.EndsWith("played ", Act("frames 100", "jump"));
        Assert.Equal(1, game.pipes.childCount);
        // The pipe moved only during the 30 frames before the hit: 3.84 - 4.5 × 0.5 = 1.59. No
        // pipe spawned in the 100 frames after.
        Assert.Equal(1.59f, Pipe(0).x, 2);
    }

    [Fact]
    public void RestartClearsTheRoundAndPlayGoesOn()
    {
        Play("point", "frames 95", "hit", "restart");
        Assert.Equal("0", game.score.text);
        Assert.Equal(0, game.pipes.childCount);
        Assert.Equal(0.0f, game.player.transform.position.y);
        Assert.Equal(RigidbodyType2D.Dynamic, Body.bodyType);
        Assert.False(Dead);
        Assert.False(game.gameover.gameObject.activeSelf);
        Act("frames 95");
        Assert.Equal(1, game.pipes.childCount);
    }

    [Fact]
    public void BackgroundScrollsWhileAlive()
    {
        Act("start", "frames 60");
        // The background scrolls before the first jump, 0.05 over 60 frames, and it stops once the
        // bird is dead.
        Assert.Equal(0.05f, game.background.mainTextureOffset.x, 3);
        Act("hit", "frames 60");
        Assert.Equal(0.05f, game.background.mainTextureOffset.x, 3);
    }

    [Fact]
    public void OtherTagsDoNothing()
    {
        var other = new GameObject("Ground") { tag = "Ground" };
        // Sent straight to the player, bypassing Act, so no frame end or status runs and the sound
        // list is read directly.
        game.player.SendMessage("OnTriggerEnter2D", other.AddComponent<Collider2D>());
        game.player.SendMessage("OnCollisionEnter2D", new Collision2D { gameObject = other });
        Assert.Equal("0", game.score.text);
        Assert.False(Dead);
        Assert.Empty(AudioSource.played);
    }

    [Fact]
    public void FrozenPipesStandStillYetOneOffScreenGoes()
    {
        Act("start", "frames 30");
        // Before the first jump, pipes stand still at 3.84 even though time runs.
        Assert.Equal(3.84f, Pipe(0).x);
        // Moved by hand past the left edge, the frozen pipe is still removed on the next frame.
        game.pipes.GetChild(0).position = new Vector2(-3.9f, 0.0f);
        Act("frames 1");
        Assert.Equal(0, game.pipes.childCount);
    }
}
