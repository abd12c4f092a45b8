/*
 * Checks the game's behaviour by building the hand-made scene on the stub host and stepping it in
 * 0.02 s steps, steering through Input.held, setting joint forces and positions directly, and
 * sending collision and trigger messages. Each test gets a freshly reset host and scene from the
 * constructor, whose single step starts every active component, so each test begins with one
 * player hanging from the boat.
 */
using System.Linq;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

public class GameTests {
    readonly Scene scene;
    PlayerManager manager => scene.manager;

    public GameTests() {
        Host.Reset();
        scene = new Scene();
        Host.Run(0.02f);
    }

    GameObject Player(int i) => manager.players[i];
    SpringJoint2D Joint(int i) => Player(i).GetComponent<SpringJoint2D>();
    PlayerControls Controls(int i) => Player(i).GetComponent<PlayerControls>();
    /// <summary>
    /// OnTriggerEnter2D with no collider is how these tests snap a player's rope.
    /// </summary>
    void Break(int i) => Player(i).SendMessage("OnTriggerEnter2D", null);

    [Fact]
    public void PlayersJoinEverySpawnTimeUpToMaxAndHangInAChain() {
        PlayerPrefs.SetInt("max-players", 2);
        // The constructor's step and these 248 steps run at clock times 0 to 4.98, leaving one
        // player; the next two steps run at 5.00 and 5.02, after which the second player hangs
        // from the first and the first from the boat.
        Host.Run(4.96f);
        Assert.Single(manager.players);
        Host.Run(0.04f);
        Assert.Same(manager.boat.GetComponent<Rigidbody2D>(), Joint(0).connectedBody);
        Assert.Same(Player(0).GetComponent<Rigidbody2D>(), Joint(1).connectedBody);
        Host.Run(10);
        Assert.Equal(2, manager.players.Count);
    }

    [Fact]
    public void EachPlayerTakesTwoKeysOutOfThePool() {
        manager.AddNewPlayer();
        var keys = new[] { Controls(0).left, Controls(0).right, Controls(1).left, Controls(1).right };
        Assert.Equal(4, keys.Distinct().Count());
        // 26 letters less two keys for each of the two players leaves 22.
        Assert.Equal(22, manager.availableKeys.Count);
        Assert.Empty(manager.availableKeys.Intersect(keys));
    }

    [Fact]
    public void HeldKeysSetTheHorizontalVelocityAndKeepTheVertical() {
        var rb = Player(0).GetComponent<Rigidbody2D>();
        rb.velocity = new Vector2(3, -2);
        Input.held.Add(Controls(0).right);
        Host.Run(0.02f);
        // Holding right turns x velocity 3 into 1 and leaves y at -2; holding both keys then gives
        // 0.
        Assert.Equal(new Vector2(1, -2), rb.velocity);
        Input.held.Add(Controls(0).left);
        Host.Run(0.02f);
        Assert.Equal(0, rb.velocity.x);
    }

    [Fact]
    public void RopeRunsToWhatThePlayerHangsFromColouredByStrain() {
        manager.AddNewPlayer();
        Player(0).transform.position = new Vector3(1, 2);
        Joint(1).breakForce = 100;
        // The reaction force (15, 20) has magnitude 25, a quarter of the break force of 100, so
        // the rope end lies a quarter of the way from green to red: (0.25, 0.75, 0).
        Joint(1).reactionForce = new Vector2(15, 20);
        Host.Run(0.02f);
        var line = Player(1).GetComponent<LineRenderer>();
        Assert.Equal(new Vector3(1, 2), line.GetPosition(1));
        Assert.Equal(Player(1).transform.position, line.GetPosition(0));
        Assert.Equal(new Color(0.25f, 0.75f, 0), line.endColor);
    }

    [Fact]
    public void FastHitsAndTriggersBreakTheRopeOnceButSlowHitsAndTheBoatDoNot() {
        var player = Player(0);
        var broke = 0;
        player.GetComponent<PlayerConnection>().jointBroke.AddListener(() => broke++);
        void Hit(GameObject by, float speed) =>
            player.SendMessage("OnCollisionEnter2D", new Collision2D { gameObject = by, relativeVelocity = new(speed, 0) });
        // The boat's hit at 10 and a hit at 0.5 leave the joint; the hit at 2 breaks it, and after
        // 0.1 s jointBroke has fired once.
        Hit(manager.boat, 10);
        Hit(player, 0.5f);
        Assert.NotNull(Joint(0));
        Hit(player, 2);
        Host.Run(0.1f);
        Assert.Equal(1, broke);
        manager.AddNewPlayer();
        Break(0);
        Assert.Null(Joint(0));
    }

    [Fact]
    public void ABrokenRopeDropsThatPlayerAndAllBelow() {
        manager.AddNewPlayer();
        manager.AddNewPlayer();
        var dropped = manager.players.Skip(1).ToArray();
        // Breaking player 1's rope drops players 1 and 2: their four keys return, giving 26 less
        // player 0's two, and their controls turn off; they are still alive 4.92 s after the break
        // and gone by 5.12 s.
        Break(1);
        Host.Run(0.02f);
        Assert.Single(manager.players);
        Assert.Equal(24, manager.availableKeys.Count);
        Assert.All(dropped, p => Assert.False(p.GetComponent<PlayerControls>().enabled));
        Host.Run(4.9f);
        Assert.All(dropped, p => Assert.True(p));
        Host.Run(0.2f);
        Assert.All(dropped, p => Assert.False(p));
    }

    [Fact]
    public void AnimatorLeansWithTheVelocityAndDiesWithTheRope() {
        var animator = Player(0).GetComponent<Animator>();
        Input.held.Add(Controls(0).left);
        Host.Run(0.02f);
        Assert.Equal(-1, animator.GetFloat("LeanValue"));
        Assert.False(animator.GetBool("isDead"));
        Break(0);
        Host.Run(0.02f);
        Assert.True(animator.GetBool("isDead"));
    }

    [Fact]
    public void MusicFollowsThePlayerCountAndGoesOnFromTheOldTime() {
        var (source, clips) = (scene.music.source, scene.music.clips);
        source.time = 7;
        // The stub's clip setter zeroes time, so time 7 after the switch to clips[1] shows the old
        // time is carried over.
        manager.AddNewPlayer();
        Assert.Same(clips[1], source.clip);
        Assert.True(source.isPlaying);
        Assert.Equal(7, source.time);
        manager.AddNewPlayer();
        manager.AddNewPlayer();
        Assert.Same(clips[2], source.clip);
        // Breaking player 0's rope drops all four players, and the music goes back to clips[0].
        Break(0);
        Host.Run(0.02f);
        Assert.Same(clips[0], source.clip);
    }

    [Fact]
    public void PlayerListHasAColouredEntryPerPlayerNewestFirstAndIsRebuilt() {
        manager.AddNewPlayer();
        string Entry(int i) {
            var colour = ColorUtility.ToHtmlStringRGB(Player(i).GetComponent<PlayerConnection>().playerColor);
            return $"<color=#{colour}>Player {i}</color>\n <b>{Controls(i).left} - {Controls(i).right}</b>\n\n";
        }
        Assert.Equal(Entry(0) + Entry(1), scene.ui.playerText.text);
        Break(1);
        Host.Run(0.02f);
        Assert.Equal(Entry(0), scene.ui.playerText.text);
    }

    [Fact]
    public void ObstaclesSpawnOnTheLineAfterARandomWaitWithGravityOff() {
        var world = scene.world;
        var obstacles = world.obstacles;
        // FindObjectsOfType leaves out the inactive prefabs, so only spawned copies parented to
        // the world count.
        Rigidbody2D[] Spawned() => Object.FindObjectsOfType<Rigidbody2D>().Where(rb => rb.transform.parent == world.transform).ToArray();
        world.obstacles = new[] { obstacles[0] };
        world.transform.position = new(100, 0, 0);
        // The clock is at 0.98 s after this run: with spawn times of 1 to 3 nothing has spawned
        // yet; by 3.02 s a rock has.
        Host.Run(0.96f);
        Assert.Empty(Spawned());
        Host.Run(2.04f);
        var (rock, scale) = (Spawned()[0], Spawned()[0].transform.localScale);
        var force = rock.GetComponent<ConstantForce2D>().force;
        Assert.InRange(force.x, -1, 1);
        Assert.InRange(force.y, -3, -2);
        Assert.InRange(scale.x, 1.5f, 2);
        Assert.Equal(new Vector3(scale.x, scale.x, scale.x), scale);
        Assert.Equal(0, rock.transform.localPosition.y);
        Assert.InRange(rock.transform.localPosition.x, -5, 5);
        world.obstacles = new[] { obstacles[1] };
        Host.Run(3);
        var bank = Spawned().Last();
        Assert.Equal((new Vector2(0, -1), new Vector3(1, 1, 1)), (bank.velocity, bank.transform.localScale));
        Assert.All(Spawned(), rb => Assert.Equal(0, rb.gravityScale));
    }

    [Fact]
    public void MessageShowsWhenEnabledAndHidesAfterSwitchOffTime() {
        var flash = scene.flash;
        // At 2.9 s the message is still shown; by 3.1 s the Text and FlashText are both off, and
        // re-enabling FlashText, whose setter calls OnEnable, shows the Text again.
        Host.Run(2.88f);
        Assert.True(flash.message.enabled);
        Host.Run(0.2f);
        Assert.False(flash.message.enabled || flash.enabled);
        flash.enabled = true;
        Assert.True(flash.message.enabled);
    }

    [Fact]
    public void CameraCentresOnThePlayersAndHoldsThemInViewUntilTheyDrop() {
        manager.AddNewPlayer();
        var cam = manager.camControl;
        var camera = cam.GetComponent<Camera>();
        cam.transform.position = new Vector3(0, 0, -10);
        Player(1).transform.position = new Vector3(32, -4);
        Host.Run(0.02f);
        // Player 0 at the origin and player 1 at (32, -4) average to (16, -2); the camera keeps z
        // = -10 and its size is 11.
        Assert.Equal(new Vector3(16, -2, -10), cam.transform.position);
        Assert.Equal(11, camera.orthographicSize, 4);
        Break(1);
        Host.Run(0.04f);
        Assert.Equal(new[] { Player(0).transform }, cam.m_Targets);
        // A single target has offset 0, so 0 plus the buffer of 2 is under the minimum and the
        // size is 5.
        Assert.Equal(5, camera.orthographicSize);
    }

    [Fact]
    public void FillAvailableKeysPutsEveryKeyCodeInThePool() {
        manager.FillAvailableKeys();
        // GetValues yields None first and then A to Z, so the pool must hold those 27 codes in
        // that order.
        Assert.Equal(System.Enum.GetValues<KeyCode>(), manager.availableKeys);
    }
}
