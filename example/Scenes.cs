// The host's part: the scenes that Unity's editor would hold, built in code.
using TMPro;
using UnityEngine;

public static class Scenes
{
    /// <summary>
    /// Registers the scenes and starts the engine on "Menu".
    /// </summary>
    public static void Start()
    {
        // The start menu is one object carrying SceneController, so the first click finds the
        // StartGame and QuitGame methods there.
        Engine.Register("Menu", () => new GameObject("Menu").AddComponent<SceneController>());
        Engine.Register("scene1", Scene1);
        Engine.Start("Menu");
    }

    /// <summary>
    /// Walking right from the start meets the place spot, the elevator, a patrolling lizard, a timed one,
    /// a static one and the way to the next level.
    /// </summary>
    static void Scene1()
    {
        // The spit and the enemy shot are kept as templates, and their copies appear as
        // "Spit(Clone)" and "EnemyShot(Clone)". Their layers, like the player's and the lizards',
        // matter only through the ignore table that Physics2D.Step checks.
        var spit = Engine.Prefab(Body("Spit", 0, 0, 10, 10, true));
        spit.layer = 13;
        spit.AddComponent<ProjectileBehaviour>();
        var shot = Engine.Prefab(Body("EnemyShot", 0, 0, 10, 10, true));
        shot.layer = 9;
        shot.AddComponent<EnemyProjectileBehaviour>();

        var player = Body("Player", 0, 0, 40, 40, false);
        player.tag = "Player";
        player.layer = 8;
        player.AddComponent<Animator>();
        player.AddComponent<ShellActions>();
        player.AddComponent<MovementManager>().spit = spit;
        player.AddComponent<PlayerDialogueManager>();
        // Mouth sits 50 ahead of the player's centre. With the player facing left (localScale.x
        // -1), Transform.position scales that offset by -1, so a player at x 200 has its mouth at
        // 150, and ShellActions.Place sets the shell down there.
        Child(player, "Mouth", 50, 0);
        // The prompt text lives on the "Text" object 60 above the player, which the tests read as
        // Prompt.
        Child(Child(player, "Dialogue", 0, 60), "Text", 0, 0).AddComponent<TextMeshPro>();

        Trigger("PlaceSpot", 200, 0, 60, 60).AddComponent<PlaceScript>();
        // OnShell has one solid 40 by 40 box; OffShell gets a solid 40 by 20 box plus a 120 by 60
        // trigger. Neither has a Rigidbody2D, so physics reports them only against objects that
        // have one, such as the player.
        Box(Shell("OnShell", "OnShell"), 40, 40, false);
        var offShell = Shell("OffShell", "Shell");
        Box(offShell, 40, 20, false);
        Box(offShell, 120, 60, true);

        // The elevator is 400 tall and centred at y -220, so its top edge is at -20, where the
        // player's 40-tall box starts. Touches counts shared edges, so the two touch while the
        // player's centre is between x 390 and 510.
        Body("Elevator", 450, -220, 80, 400, false).AddComponent<ElevatorManager>();

        // The Environment triggers that turn the patrol lie at the lizard's feet, below the shots.
        Lizard("Lizard", 900, shot);
        // The tops of these 20 by 20 boxes, at y -20, meet the bottom edge of a lizard's box. A
        // lizard centred within 30 of x 750 or x 1050 therefore reaches one.
        Trigger("Environment", 750, -30, 20, 20).tag = "Environment";
        Trigger("Environment", 1050, -30, 20, 20).tag = "Environment";
        Lizard("TimedLizard", 1700, shot).backAndForthTimer = 2;
        var still = Lizard("StaticLizard", 2600, shot);
        still.isStatic = true;
        still.speed = 0;

        Trigger("NextLevel", 3000, 0, 40, 200).AddComponent<NexLevelScript>().level = "scene2";

        // Adding RectTransform swaps out the object's default Transform in GameObject.Add, so the
        // parent is set on the new one. Program.Print lists RectTransform objects even without a
        // sprite or text.
        var canvas = new GameObject("Canvas");
        canvas.AddComponent<MenuManager>();
        new GameObject("Menu").AddComponent<RectTransform>().parent = canvas.transform;
    }

    static LucertolaBehaviour Lizard(string name, float x, GameObject shot)
    {
        var lizard = Body(name, x, 0, 40, 40, true);
        lizard.layer = 10;
        lizard.AddComponent<Animator>();
        // The physics stub tests the cone by its bounding box. For the lizard at 900 with scale 1,
        // the mouth is at 920 and the cone covers x 920 to 1220 and y -80 to 80.
        var cone = Child(lizard, "Mouth", 20, 0).AddComponent<PolygonCollider2D>();
        cone.points = new[] { new Vector2(0, 0), new Vector2(300, -80), new Vector2(300, 80) };
        cone.isTrigger = true;
        var behaviour = lizard.AddComponent<LucertolaBehaviour>();
        behaviour.projectile = shot;
        return behaviour;
    }

    static GameObject Shell(string name, string tag)
    {
        // Shells are built far below the level at y -1000 and stay there until ShellActions moves
        // them.
        var shell = Make(name, 0, -1000);
        shell.tag = tag;
        shell.AddComponent<SpriteRenderer>();
        shell.AddComponent<AudioSource>();
        return shell;
    }

    static GameObject Body(string name, float x, float y, float width, float height, bool trigger)
    {
        var body = Make(name, x, y);
        body.AddComponent<Rigidbody2D>();
        // The trigger flag decides whether contacts arrive as OnTrigger or OnCollision messages.
        Box(body, width, height, trigger);
        body.AddComponent<SpriteRenderer>();
        return body;
    }

    static GameObject Trigger(string name, float x, float y, float width, float height)
    {
        // A trigger has no Rigidbody2D, so it only reports contacts with objects that have one.
        var trigger = Make(name, x, y);
        Box(trigger, width, height, true);
        return trigger;
    }

    static void Box(GameObject owner, float width, float height, bool trigger)
    {
        var box = owner.AddComponent<BoxCollider2D>();
        // The size is the full width and height, centred on the object.
        box.size = new Vector2(width, height);
        box.isTrigger = trigger;
    }

    static GameObject Make(string name, float x, float y)
    {
        var made = new GameObject(name);
        made.transform.position = new Vector3(x, y, 0);
        return made;
    }

    static GameObject Child(GameObject parent, string name, float x, float y)
    {
        var child = new GameObject(name);
        // The parent is set before localPosition, so the offset is measured from the parent and
        // scaled with it.
        child.transform.parent = parent.transform;
        child.transform.localPosition = new Vector3(x, y, 0);
        return child;
    }
}
