using UnityEngine;
using Xunit;

// The scripts keep static state, so the tests run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// The jobs of the scripts, played in the example's level through the engine stand-in, with the
/// keys and the mouse fed frame by frame as the example does.
/// </summary>
public class JobTests
{
    private readonly Level level;
    private readonly Object opaque = Resources.Load("Materials/Opaque/Platform");
    private readonly Object transparent = Resources.Load("Materials/Transparent/Platform");

    public JobTests()
    {
        Engine.Clear();
        Jump.isJumping = Jump.isJumpPreview = Jump.isPossessing = false;
        Jump.possessed = Jump.startingObjObstacle = null;
        GroundMovements.speed = 0;
        level = new Level();
    }

    private Vector3 PlayerPosition => level.player.transform.position;

    private Vector3 PlayerVelocity => level.player.GetComponent<Rigidbody>().velocity;

    private static void Run(int frames, params KeyCode[] keys) => Look(frames, 0, 0, keys);

    private static void Look(int frames, float mouseX, float mouseY, params KeyCode[] keys)
    {
        for (int i = 0; i < frames; i++)
        {
            Engine.Frame(mouseX, mouseY, keys);
        }
    }

    // Holds the keys until the player, once away from its spawn, is sent back to it; false when it
    // never is.
    private bool RunUntilRespawn(int frames, params KeyCode[] keys)
    {
        bool away = false;
        for (int i = 0; i < frames; i++)
        {
            Run(1, keys);
            float distance = Vector3.Distance(PlayerPosition, Player.spawn);
            if (away && distance < 1e-4f) return true;
            away |= distance > 0.4f;
        }
        return false;
    }

    private static void AssertNear(Vector3 expected, Vector3 actual, float tolerance = 0.01f)
    {
        Assert.True(Vector3.Distance(expected, actual) <= tolerance, $"expected {expected}, got {actual}");
    }

    [Fact]
    public void WalkGoesAlongTheCameraViewOnTheGround()
    {
        Run(50, KeyCode.Z);
        Assert.True(PlayerPosition.z > 5 && Mathf.Abs(PlayerPosition.x) < 0.01f, $"{PlayerPosition}");
        Assert.Equal(0.5f, PlayerPosition.y, 2);
        Assert.Equal(6.5f, GroundMovements.speed, 3);
        Assert.True(level.player.transform.up.y > 0.999f);

        // the camera turned to the right, Z walks along +x
        Look(1, 18, 0);
        Run(60, KeyCode.Z);
        Assert.True(PlayerPosition.x > 4, $"{PlayerPosition}");
    }

    [Fact]
    public void AimAndJumpLaunchesAlongTheAimedLineUntilLanding()
    {
        Run(1);
        Run(20, KeyCode.Space);
        Assert.True(Jump.isJumpPreview);
        AssertNear(Vector3.zero, PlayerVelocity);
        Assert.True(Vector3.Angle(level.player.transform.forward, JumpPreview.jumpDirection) < 1);

        Run(1);
        Assert.True(Jump.isJumping);
        Assert.False(Jump.isJumpPreview);
        AssertNear(JumpPreview.jumpDirection * 10, PlayerVelocity);
        AssertNear(JumpPreview.jumpDirection, level.player.transform.forward);

        Run(40);
        Assert.False(Jump.isJumping);
        Assert.True(PlayerPosition.z > 2, $"{PlayerPosition}");
        Assert.Equal(0.5f, PlayerPosition.y, 2);
    }

    [Fact]
    public void PossessingTheEnemyPinsThePlayerUntilItJumpsOut()
    {
        GameObject deerMeshs = level.player.GetComponent<Jump>().deerMeshs;
        // the Enemy stands 45 degrees to the left
        Look(1, -9, 0);
        Run(100, KeyCode.Z);
        Assert.True(Jump.isPossessing);
        Assert.Same(level.enemy, Jump.possessed);
        AssertNear(level.enemy.transform.position, PlayerPosition);
        Assert.False(deerMeshs.activeSelf);

        Run(5, KeyCode.Space);
        Run(1);
        Assert.True(Jump.isJumping);
        Assert.True(deerMeshs.activeSelf);
        Run(30);
        Assert.Null(Jump.possessed);
        Assert.False(level.enemy.activeSelf);
    }

    [Fact]
    public void AnObstacleRespawnsThePlayerWithTheJumpFlagsCleared()
    {
        // aimed at the obstacle 45 degrees to the right, the jump reaches it in the air
        Look(1, 9, 0);
        Run(2, KeyCode.Space);
        Run(1);
        Assert.True(Jump.isJumping);
        Assert.True(RunUntilRespawn(30));
        Assert.False(Jump.isJumping || Jump.isJumpPreview || Jump.isPossessing);
    }

    [Fact]
    public void TheCreaturesObstacleSparesThePlayerUntilHalfASecondAfterItLeaves()
    {
        // the Creature's trigger comes before its obstacle
        Run(110, KeyCode.Z);
        Assert.Same(level.creature, Jump.possessed);
        Assert.Same(level.creatureObstacle, Jump.startingObjObstacle);
        AssertNear(level.creature.transform.position, PlayerPosition);

        Run(5, KeyCode.Space);
        Run(1);
        Run(20);
        Assert.Same(level.creatureObstacle, Jump.startingObjObstacle);
        Run(10);
        Assert.Null(Jump.startingObjObstacle);

        // walking back into the obstacle now respawns the player
        Run(30);
        Assert.True(PlayerPosition.z > 15, $"{PlayerPosition}");
        Assert.True(RunUntilRespawn(100, KeyCode.S));
    }

    [Fact]
    public void TheHazardRespawnsThePlayerUntilItsSwitchIsPassed()
    {
        // the hazard stands to the right, its switch to the left
        Look(1, 18, 0);
        Assert.True(RunUntilRespawn(200, KeyCode.Z));

        Look(1, -36, 0);
        Run(170, KeyCode.Z);
        Assert.True(level.hazard.GetComponent<KillOnContact>().isDisabled);

        Look(1, 36, 0);
        Run(280, KeyCode.Z);
        Assert.True(PlayerPosition.x > 18, $"{PlayerPosition}");
    }

    [Fact]
    public void TheCameraFollowsThePlayerAndTheMouseTurnsIt()
    {
        Transform pivot = level.camera.transform.parent;
        Run(30, KeyCode.Z);
        Run(2);
        AssertNear(PlayerPosition + new Vector3(0, 2, 0), pivot.position);
        Run(2, KeyCode.Space);
        AssertNear(PlayerPosition + new Vector3(0, 0.5f, 0), pivot.position);

        Look(1, 18, 0);
        AssertNear(Vector3.right, level.camera.transform.forward);
        Look(10, 0, -10);
        Assert.Equal(1, Vector3.Angle(level.camera.transform.forward, -Vector3.up), 2);
        Assert.False(Cursor.visible);
        Assert.Equal(CursorLockMode.Locked, Cursor.lockState);
    }

    [Fact]
    public void TheWallIsTransparentOnlyWhileBetweenCameraAndPlayer()
    {
        Run(1);
        Assert.Same(transparent, level.WallMaterial);
        Run(80, KeyCode.Z);
        Assert.Same(opaque, level.WallMaterial);
    }

    [Fact]
    public void MoveForwardMovesTheCameraTheDistanceOver50Frames()
    {
        Run(1);
        Transform camera = level.camera.transform;
        CameraMovements movements = level.camera.GetComponent<CameraMovements>();
        movements.StartCoroutine(movements.MoveForward(10));
        Run(24);
        AssertNear(new Vector3(0, 0, -1), camera.position - camera.parent.position);
        Run(30);
        AssertNear(new Vector3(0, 0, 4), camera.position - camera.parent.position);
    }

    [Fact]
    public void TheBirdFliesThroughItsWaypointsAndBack()
    {
        Run(75);
        AssertNear(new Vector3(0, 4, 25), level.bird.transform.position, 0.5f);
        Run(50);
        AssertNear(new Vector3(0, 4, 25), level.bird.transform.position, 0.5f);
        Run(50);
        AssertNear(new Vector3(-5, 4, 20), level.bird.transform.position, 0.5f);
    }

    [Fact]
    public void TheBirdGoesRoundWithIsCircle()
    {
        level.bird.GetComponent<Bird>().isCircle = true;
        // from the last waypoint straight back to the start
        Run(125);
        AssertNear(new Vector3(-3.54f, 4, 26.46f), level.bird.transform.position, 0.5f);
    }

    [Fact]
    public void TheHedgehogTurnsItsBackToThePlayerAndHolds()
    {
        Run(200);
        Vector3 back = -level.hedgehog.transform.forward;
        Vector3 toPlayer = PlayerPosition - level.hedgehog.transform.position;
        Assert.True(Vector3.Angle(back, toPlayer) <= 5, $"{back}");
        Run(50);
        AssertNear(back, -level.hedgehog.transform.forward, 1e-5f);
    }

    [Fact]
    public void SpeedStaysWithin5And15AndTurningCostsAngleOver18()
    {
        // back and to the left, where nothing stands
        Look(1, -27, 0);
        Run(400, KeyCode.Z);
        Assert.Equal(15.03f, GroundMovements.speed, 3);

        // a 45 degree turn: the body turns 15% of the way, the rest is paid
        Run(1, KeyCode.Z, KeyCode.D);
        Assert.Equal(15 + 0.03f - 45 * 0.85f / 18, GroundMovements.speed, 3);

        // turning back costs more than the speed above 5, which the next frame restores
        Run(1, KeyCode.S);
        Assert.True(GroundMovements.speed < 5);
        Run(1, KeyCode.S);
        Assert.Equal(5, new Vector3(PlayerVelocity.x, 0, PlayerVelocity.z).magnitude, 2);
    }

    [Fact]
    public void ReleasingAKeyStopsTheBodyAndResetsTheSpeed()
    {
        Run(30, KeyCode.Z);
        Run(1);
        Assert.Equal(5, GroundMovements.speed);
        AssertNear(Vector3.zero, PlayerVelocity);
        Vector3 stopped = PlayerPosition;
        Run(10);
        AssertNear(stopped, PlayerPosition, 0.001f);
    }

    [Fact]
    public void ThePreviewSkipsHitsBeforeThePlayerAndFallsBackToTheFarPoint()
    {
        // the wall and the player's own box lie before the player; the Creature's face is next
        Run(2, KeyCode.Space);
        AssertNear((new Vector3(0, 1, 11) - PlayerPosition).normalized, JumpPreview.jumpDirection, 0.001f);

        // looking up, nothing is hit
        Look(1, 0, 4, KeyCode.Space);
        Transform camera = level.camera.transform;
        Vector3 farPoint = camera.position + camera.forward * JumpPreview.maxDistance;
        AssertNear((farPoint - PlayerPosition).normalized, JumpPreview.jumpDirection, 0.001f);
    }

    [Fact]
    public void TheCreatureTurnsTransparentWhilePreviewingOnItAndOpaqueAfter()
    {
        MeshRenderer renderer = level.creature.GetComponent<MeshRenderer>();
        Run(110, KeyCode.Z);
        Assert.Same(opaque, renderer.material);
        Run(2, KeyCode.Space);
        Assert.Same(transparent, renderer.material);
        Run(1);
        Run(2);
        Assert.Same(opaque, renderer.material);
    }
}
