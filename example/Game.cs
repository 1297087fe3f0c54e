// The example: does Unity's part for the game's one scene. It builds the scene in code (what Unity's
// scene file would hold), wires its UnityEvents, runs frames for typed commands and prints the scene.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using UnityEngine;
using UnityEngine.Events;

public class Game
{
    public Player player;
    public AppBrain brain;
    public CameraController cameraController;
    public List<Soldier> soldiers = new List<Soldier>();
    public List<Build> builds = new List<Build>();
    public Destructible crate;

    public Game()
    {
        // Engine keeps its objects, pending calls, input and clock in static lists, so this must
        // come first: without it a second Game, as each test builds, would inherit the previous
        // scene's objects and time.
        Engine.Reset();
        // The camera stands at z -10, and a click X Y lands at the camera's position plus (X, Y),
        // so panning shifts where a click falls.
        var cameraObject = Make("Main Camera", 0, 0, -10);
        var camera = cameraObject.AddComponent<Camera>();
        cameraController = cameraObject.AddComponent<CameraController>();
        cameraController.speed = 5;
        cameraController.left_Bound = cameraController.down_Bound = -10;
        cameraController.right_Bound = cameraController.up_Bound = 10;

        player = Make("Player", 0, 0).AddComponent<Player>();
        player.camera = camera;
        player.arrow_prefab = Prefab("Arrow");
        player.goal_prefab = Prefab("Goal");
        brain = Make("AppBrain", 0, 0).AddComponent<AppBrain>();
        brain.player = player;

        // The ground sits at z 1 while soldiers, buildings and the crate sit at z 0. A click picks
        // the collider with the lowest z among those holding the point, so only a click that
        // misses them all reaches SelectPoint. The 21-unit box spans -10.5 to 10.5.
        var ground = Make("Ground", 0, 0, 1);
        Box(ground, 21);
        OnClick(ground, player.SelectPoint);

        // One inactive Bullet prefab is shared by all soldiers: soldiers B and Enemy take it from
        // soldiers[0], so Soldier A must be made first.
        var bullet = Prefab("Bullet");
        bullet.AddComponent<Rigidbody2D>();
        Soldier("Soldier A", 0, 0, 0, bullet.AddComponent<Bullet>());
        Soldier("Soldier B", 0, -2, -4, soldiers[0].bullet_prefab);
        Soldier("Enemy", 1, 4, 4, soldiers[0].bullet_prefab);
        Building("Base", 0, -5, 5);
        Building("Enemy base", 1, 7, -5);

        var crateObject = Make("Crate", -4, -1);
        Box(crateObject, 1);
        crate = crateObject.AddComponent<Destructible>();
        crate.team = 1;
        crate.take_dmg = new UnityEvent();
        // One frame, so each active behaviour gets Start before the first command; the clock then
        // reads 0.02.
        Engine.Frame();
    }

    static GameObject Make(string name, float x, float y, float z = 0, GameObject parent = null)
    {
        var made = new GameObject(name);
        // A null parent leaves the object at the root, and the position is set after parenting, so
        // x, y and z are relative to the parent.
        made.transform.parent = parent?.transform;
        made.transform.localPosition = new Vector3(x, y, z);
        return made;
    }

    static GameObject Prefab(string name)
    {
        var prefab = Make(name, 0, 0);
        prefab.AddComponent<SpriteRenderer>();
        // Inactive, so searches and frames skip the prefab itself and see only its clones.
        prefab.SetActive(false);
        return prefab;
    }

    static void Box(GameObject owner, float size) => owner.AddComponent<BoxCollider2D>().size = new Vector2(size, size);

    static UnityEvent Event(UnityAction call)
    {
        var unityEvent = new UnityEvent();
        unityEvent.AddListener(call);
        return unityEvent;
    }

    static void OnClick(GameObject owner, UnityAction call) => owner.AddComponent<MyButtons>().click = Event(call);

    static SpriteRenderer Sprite(GameObject owner, string name, bool shown, Sprite sprite = null)
    {
        var child = Make(name, 0, 0, 0, owner);
        child.SetActive(shown);
        var renderer = child.AddComponent<SpriteRenderer>();
        renderer.sprite = sprite;
        return renderer;
    }

    void Soldier(string name, int team, float x, float y, Bullet bullet)
    {
        var man = Make(name, x, y);
        man.AddComponent<Rigidbody2D>();
        Box(man, 0.8f);
        var soldier = man.AddComponent<Soldier>();
        soldier.team = team;
        OnClick(man, soldier.SayPlayerHeElectMe);
        soldier.shot = Event(soldier.SimpleShot);
        soldier.take_dmg = Event(soldier.TakeDamage);
        soldier.injured = new Sprite { name = "injured" };
        soldier.death = new Sprite { name = "death" };
        // Four rank sprites, named rank 0 to rank 3. The rank renderer starts on ranks[0], and the
        // tests expect ranks[lvl] after each rank-up.
        soldier.ranks = Enumerable.Range(0, 4).Select(i => new Sprite { name = "rank " + i }).ToArray();
        soldier.selected = Sprite(man, "selected", false);
        soldier.injured_spr_r = Sprite(man, "injured", false);
        soldier.shot_sprite_renderer = Sprite(man, "shot", false);
        soldier.rank_spr_r = Sprite(man, "rank", true, soldier.ranks[0]);
        soldier.men_sprite_renderer = Sprite(man, "men", true);
        float[][] rays = { new[] { 0, 0.5f }, new[] { 0, 1.5f }, new[] { 0.1f, 1.5f }, new[] { -0.1f, 1.5f }, new[] { 0.6f, 1.5f }, new[] { -0.6f, 1.5f } };
        // Six child points at these offsets from the soldier; as children they move and turn with
        // it.
        soldier.ray_points = rays.Select(r => Make("ray point", r[0], r[1], 0, man).transform).ToList();
        soldier.bullet_prefab = bullet;
        soldier.probability_of_injured = 50;
        soldier.max_rate_of_fire = 0.5f;
        soldiers.Add(soldier);
    }

    void Building(string name, int team, float x, float y)
    {
        var house = Make(name, x, y);
        Box(house, 2);
        var build = house.AddComponent<Build>();
        build.team = team;
        build.selected = Sprite(house, "selected", false);
        // The lambda captures this building, so each click hands its own Build to the player.
        OnClick(house, () => player.TakeSomethingByClick(build));
        builds.Add(build);
    }

    public string Run(string command)
    {
        // Runs of spaces collapse, and an empty line matches no case, so it gets the usage text.
        var words = command.Split(' ', StringSplitOptions.RemoveEmptyEntries);
        float a = 0, b = 0;
        // Parses words[from] into a and, when another word follows, that one into b; with none, b
        // stays 0. A word that is not a number fails the guard, so the command falls through to
        // the usage text. For example, click 3 2 gives a 3 and b 2.
        bool Numbers(int from) => float.TryParse(words[from], out a) && (from + 1 == words.Length || float.TryParse(words[from + 1], out b));
        switch (words)
        {
            case ["key", "W" or "A" or "S" or "D", _] when Numbers(2):
                // The key is held for the whole wait and released after it, so key D 1 pans for 50
                // frames.
                Input.held.Add(Enum.Parse<KeyCode>(words[1]));
                Wait(a);
                Input.held.Clear();
                break;
            case ["wait", _] when Numbers(1):
                Wait(a);
                break;
            case ["click" or "rclick", _, _] when Numbers(1):
                Input.button = words[0] == "click" ? 0 : 1;
                Input.mousePosition = new Vector3(a, b, 0);
                // Exactly one frame sees the button, since Frame resets it to -1 at its end.
                Engine.Frame();
                break;
            default:
                return "usage: key W|A|S|D SECONDS | wait SECONDS | click X Y | rclick X Y";
        }
        return Show();
    }

    static void Wait(float seconds)
    {
        // Whole fixed steps of 0.02 s, rounded: wait 5 runs 250 frames and wait 0.02 runs one.
        for (int i = 0; i < MathF.Round(seconds / Time.fixedDeltaTime); i++) Engine.Frame();
    }

    static string Shown(SpriteRenderer renderer, string text) => renderer.gameObject.activeSelf ? " " + text : "";

    public string Show()
    {
        var text = new StringBuilder($"time {Time.time:F2} camera {(Vector2)cameraController.transform.position}\n");
        foreach (var s in soldiers)
            text.Append($"{s.gameObject.name} team {s.team} cell {s.my_pos} at {(Vector2)s.transform.position}{Shown(s.selected, "selected")} rank {s.lvl}{Shown(s.injured_spr_r, s.injured_spr_r.sprite?.name)}\n");
        foreach (var b in builds)
            text.Append($"{b.gameObject.name} team {b.team} marker {(b.selected.color == Color.green ? "green" : "red")}{Shown(b.selected, "shown")}\n");
        // Active objects only, so the inactive Arrow and Goal prefabs are not counted, only their
        // clones. A found goal prints rounded to whole cells.
        var shown = UnityEngine.Object.FindObjectsOfType<Transform>().Select(t => t.gameObject).ToList();
        var goal = shown.FirstOrDefault(o => o.name == "Goal(Clone)");
        text.Append($"arrows {shown.Count(o => o.name == "Arrow(Clone)")} goal {(goal ? (Vector2Int)Vector3Int.RoundToInt(goal.transform.position) : "none")}\n");
        return text.Append($"bullets {UnityEngine.Object.FindObjectsOfType<Bullet>().Length}").ToString();
    }

    static void Main()
    {
        var game = new Game();
        Console.WriteLine(game.Show());
        for (string line; (line = Console.ReadLine()) != null;) Console.WriteLine(game.Run(line));
    }
}
