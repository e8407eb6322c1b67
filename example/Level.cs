/*
 * Assembles the example scene in code: the constructor creates each GameObject with box colliders,
 * layers and script components, then hands each script the references it needs, such as the
 * camera, ground checks, obstacle, hazard and bird waypoints. The host keeps the Level and reads
 * its public fields, or the one-line State summary, after running frames. The engine calls a
 * script's Start only in a later frame, so all this wiring is in place before any script code
 * runs.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The example's level, built from the real scripts and wired as the Unity editor's scene would
/// be. The tests play it too.
/// </summary>
public class Level
{
    /// <summary>
    /// Public so the host and tests can inspect or move these objects; the ground and the bird's
    /// waypoints are not kept.
    /// </summary>
    public GameObject player, camera, wall, enemy, creature, creatureObstacle, obstacle, hazard, hazardSwitch, bird, hedgehog;

    public Level()
    {
        // the project's layer setting
        LayerMask.NameLayer(3, "Platform");

        // The ground's top face is at y 0 (centre -0.5, height 1) and spans 200 by 200 on layer 3,
        // the layer just named Platform.
        Box("Ground", new Vector3(0, -0.5f, 0), new Vector3(200, 1, 200), 3, false);
        // The wall covers y 0 to 3 and z -3.25 to -2.75, so it stands between the camera's start
        // at (0, 2.5, -6) and the player at z 0.
        wall = Box("Wall", new Vector3(0, 1.5f, -3), new Vector3(4, 3, 0.5f), 3, false);
        Render(wall);

        // A solid 1-unit cube centred at y 0.5, so its bottom rests on the ground's top face; the
        // Rigidbody added next lets the physics step move it and push it out of solid boxes.
        player = Box("Player", new Vector3(0, 0.5f, 0), new Vector3(1, 1, 1), 0, false);
        player.AddComponent<Rigidbody>();
        player.AddComponent<Player>();
        Jump jump = player.AddComponent<Jump>();
        GroundMovements movements = player.AddComponent<GroundMovements>();

        GameObject pivot = new GameObject("CameraPivot");
        pivot.transform.position = new Vector3(0, 2.5f, 0);
        pivot.AddComponent<CameraPivot>();
        // Child places the camera at the pivot's position plus the offset, (0, 2.5, -6), six units
        // behind the pivot.
        camera = Child(pivot, "Camera", new Vector3(0, 0, -6));
        camera.AddComponent<CameraRotation>();
        camera.AddComponent<JumpPreview>();
        camera.AddComponent<CameraCulling>();
        camera.AddComponent<CameraMovements>();

        jump.cameraObj = camera;
        jump.deerMeshs = Child(player, "DeerMeshs", Vector3.zero);
        movements.cameraTransform = camera.transform;
        // Each check sits 0.4 below the player's centre and 0.4 to one side; the front one, for
        // example, lands at (0, 0.1, 0.4), just above the ground's top face.
        movements.GroundChecks = new[]
        {
            Child(player, "GroundCheckFront", new Vector3(0, -0.4f, 0.4f)).transform,
            Child(player, "GroundCheckLeft", new Vector3(-0.4f, -0.4f, 0)).transform,
            Child(player, "GroundCheckRight", new Vector3(0.4f, -0.4f, 0)).transform
        };

        enemy = Creature("Enemy", new Vector3(-8, 1.5f, 8));
        enemy.AddComponent<Enemy>();
        // the creature's trigger reaches further south than its obstacle
        creature = Creature("Creature", new Vector3(0, 1.5f, 12));
        // Both obstacles are layer 7 triggers; only this one is handed to a creature's script.
        creatureObstacle = Box("CreatureObstacle", new Vector3(0, 1, 13), new Vector3(4, 2, 2), 7, true);
        creature.AddComponent<InsideObstacle>().Obstacle = creatureObstacle;
        obstacle = Box("Obstacle", new Vector3(4, 1, 4), new Vector3(2, 2, 2), 7, true);

        // Built before the switch, whose script is given this KillOnContact; hazard and switch are
        // layer 0 triggers at x 16 and x -16.
        hazard = Box("Hazard", new Vector3(16, 1, 0), new Vector3(2, 2, 2), 0, true);
        KillOnContact killOnContact = hazard.AddComponent<KillOnContact>();
        hazardSwitch = Box("HazardSwitch", new Vector3(-16, 1, 0), new Vector3(2, 2, 2), 0, true);
        hazardSwitch.AddComponent<DeactivateKillOnContact>().killOnContact = killOnContact;

        bird = new GameObject("Bird");
        bird.transform.position = new Vector3(-10, 4, 20);
        // With gravity off, the physics step leaves the bird's height of 4 unchanged unless a
        // script changes its velocity.
        bird.AddComponent<Rigidbody>().useGravity = false;
        // The waypoints are plain transforms with no collider, so they take no part in physics or
        // raycasts.
        bird.AddComponent<Bird>().transforms = new List<Transform>
        {
            Point("BirdWaypoint1", new Vector3(0, 4, 20)),
            Point("BirdWaypoint2", new Vector3(0, 4, 30))
        };

        hedgehog = new GameObject("Hedgehog");
        hedgehog.transform.position = new Vector3(10, 0.5f, 20);
        hedgehog.AddComponent<Hedgehog>();
    }

    public Material WallMaterial => wall.GetComponent<MeshRenderer>().material;

    public string State()
    {
        // Compares by reference with the transparent material; Resources.Load gives the same
        // object for a path on every call, so this matches only when a script has assigned that
        // material, and anything else reports opaque.
        string material = WallMaterial == Resources.Load("Materials/Transparent/Platform") ? "transparent" : "opaque";
        // The possessed object prints its name, or - when none is set; hedgehog-back is the
        // negated forward, the direction the hedgehog's back faces.
        return $"frame {Time.frameCount} player {player.transform.position} speed {GroundMovements.speed:F2}"
            + $" jumping {Jump.isJumping} preview {Jump.isJumpPreview} possessing {Jump.isPossessing}"
            + $" possessed {(Jump.possessed ? Jump.possessed.name : "-")} wall {material}"
            + $" bird {bird.transform.position} hedgehog-back {-hedgehog.transform.forward}"
            + $" hazard-disabled {hazard.GetComponent<KillOnContact>().isDisabled}";
    }

    private static GameObject Box(string name, Vector3 position, Vector3 size, int layer, bool isTrigger)
    {
        GameObject box = new GameObject(name);
        box.transform.position = position;
        box.layer = layer;
        BoxCollider collider = box.AddComponent<BoxCollider>();
        collider.size = size;
        collider.isTrigger = isTrigger;
        return box;
    }

    // a possessable creature: a layer 6 trigger
    private static GameObject Creature(string name, Vector3 position)
    {
        GameObject creature = Box(name, position, new Vector3(2, 2, 2), 6, true);
        Render(creature);
        return creature;
    }

    // a renderer with the opaque Platform material
    private static void Render(GameObject obj)
    {
        obj.AddComponent<MeshRenderer>().material = Resources.Load("Materials/Opaque/Platform") as Material;
    }

    private static GameObject Child(GameObject parent, string name, Vector3 localPosition)
    {
        GameObject child = new GameObject(name);
        // The world position is set first and reparenting keeps it, so under an unrotated parent
        // the child's local offset equals localPosition.
        child.transform.position = parent.transform.position + localPosition;
        child.transform.parent = parent.transform;
        return child;
    }

    private static Transform Point(string name, Vector3 position)
    {
        GameObject point = new GameObject(name);
        point.transform.position = position;
        return point.transform;
    }
}
