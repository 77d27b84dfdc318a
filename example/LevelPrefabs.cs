using Cinemachine;
using TMPro;
using UnityEngine;

/// <summary>
/// The level scene's prefabs, built in code and kept out of the scene (Engine.Prefab): the food, the
/// single and double birds with their flying bird and nest labels, the rocks, the toucan, pufferfish
/// and guará, and the win-game birds.
/// Art is a blank placeholder.
/// </summary>
public static class LevelPrefabs
{
    /// <summary>Tag Food: FoodController with its slice and outline renderers and segment, highlight,
    /// a collider the size of the fruit and a body without gravity.</summary>
    public static GameObject Food()
    {
        var go = Build.Obj("Food");
        go.tag = "Food";
        var segment = Engine.Prefab(Build.Obj("Segment"));
        segment.AddComponent<SpriteRenderer>();
        var f = go.AddComponent<FoodController>();
        f.sliceSpriteRenderer = Build.Sprite("Slices", go.transform);
        f.contorno = Build.Sprite("Outline", go.transform);
        f.segment = segment;
        f.segmentSelectedColor = new Color(1, 0.92f, 0.016f);
        go.AddComponent<InteractableHighlight>().highlight = Build.Obj("Highlight", go.transform, 0, 0, false);
        go.AddComponent<CircleCollider2D>().radius = 1;
        go.AddComponent<Rigidbody2D>().gravityScale = 0;
        return Engine.Prefab(go);
    }

    /// <summary>Tag Rock: RockController, highlight, collider and a body without gravity until thrown.</summary>
    public static GameObject Rock()
    {
        var go = Build.Obj("Rock");
        go.tag = "Rock";
        Build.Sprite("Sprite", go.transform);
        go.AddComponent<RockController>();
        go.AddComponent<InteractableHighlight>().highlight = Build.Obj("Highlight", go.transform, 0, 0, false);
        go.AddComponent<CircleCollider2D>().radius = 0.5f;
        go.AddComponent<Rigidbody2D>().gravityScale = 0;
        return Engine.Prefab(go);
    }

    /// <summary>A bird that has eaten: its animator starts in "Flying", so it takes its dolly cart at once.</summary>
    static GameObject FlyingBird()
    {
        var go = Build.Obj("BirdFlying");
        Build.Sprite("Sprite", go.transform);
        go.AddComponent<Animator>().AddState("Flying");
        go.AddComponent<BirdFlyingController>();
        return Engine.Prefab(go);
    }

    /// <summary>The fraction over a nest: one fraction, or two (sum above, one bird's part below).</summary>
    static GameObject NestDivisor(bool single)
    {
        var go = Build.Obj(single ? "NestDivisorSingle" : "NestDivisorDouble");
        var n = go.AddComponent<NestDivisorController>();
        n.isSingle = single;
        n.numerator1T = Build.WorldLabel("Numerator1", go.transform, 0, 0.3f);
        n.denominator1T = Build.WorldLabel("Denominator1", go.transform, 0, -0.3f);
        if (!single)
        {
            n.numerator2T = Build.WorldLabel("Numerator2", go.transform, 0.8f, 0.3f);
            n.denominator2T = Build.WorldLabel("Denominator2", go.transform, 0.8f, -0.3f);
        }
        return Engine.Prefab(go);
    }

    /// <summary>BirdSingle or BirdDouble: BirdController with one or two slice renderers, animators and
    /// bird points, a collider that takes thrown food, the flying bird and the nest labels.</summary>
    public static GameObject Bird(bool single, GameObject flying = null, GameObject divisorSingle = null, GameObject divisorDouble = null)
    {
        var go = Build.Obj(single ? "BirdSingle" : "BirdDouble");
        var b = go.AddComponent<BirdController>();
        int n = single ? 1 : 2;
        b.slicesSpriteRenderer = new SpriteRenderer[n];
        b.missingSlicesSpriteRenderer = new SpriteRenderer[n];
        b.anim = new Animator[n];
        for (int i = 0; i < n; i++)
        {
            float x = single ? 0 : (i == 0 ? -0.6f : 0.6f);
            var bird = Build.Obj("Bird" + (i + 1), go.transform, x, 0);
            b.anim[i] = bird.AddComponent<Animator>();
            Build.Sprite("Sprite", bird.transform);
            b.slicesSpriteRenderer[i] = Build.Sprite("Slices", bird.transform);
            b.missingSlicesSpriteRenderer[i] = Build.Sprite("MissingSlices", bird.transform);
            if (i == 0) b.bird1 = bird.transform; else b.bird2 = bird.transform;
        }
        b.foodPos = Build.Obj("FoodPos", go.transform, 0, 0.5f).transform;
        b.birdFlyingObj = flying;
        b.birdDivisorSingle = divisorSingle;
        b.birdDivisorDouble = divisorDouble;
        go.AddComponent<CircleCollider2D>().radius = 1;
        return Engine.Prefab(go);
    }

    /// <summary>Both birds, sharing one flying bird and one pair of nest labels.</summary>
    public static (GameObject single, GameObject dbl) Birds()
    {
        var flying = FlyingBird();
        var single = NestDivisor(true);
        var dbl = NestDivisor(false);
        return (Bird(true, flying, single, dbl), Bird(false, flying, single, dbl));
    }

    /// <summary>A celebration bird: its first child is the sprite WinGameBirds moves to layer 6.</summary>
    public static GameObject WinBird(string name)
    {
        var go = Build.Obj(name);
        Build.Sprite("Sprite", go.transform);
        return Engine.Prefab(go);
    }

    /// <summary>The toucan: TucanoController with its body renderer and clips, an animator and the
    /// collider a thrown rock hits.</summary>
    public static GameObject Tucano()
    {
        var go = Build.Obj("Tucano");
        go.AddComponent<Animator>().AddState("Fly");
        go.AddComponent<CircleCollider2D>().radius = 0.8f;
        var t = go.AddComponent<TucanoController>();
        t.bodySpriteRenderer = Build.Sprite("Body", go.transform);
        t.scream = new AudioClip("TucanoScream", 2);
        t.hitByRock = new AudioClip("TucanoHit");
        t.stealFood = new AudioClip("TucanoSteal");
        return Engine.Prefab(go);
    }

    /// <summary>The pufferfish: BaiacuController with its clips, an animator and its body.</summary>
    public static GameObject Baiacu()
    {
        var go = Build.Obj("Baiacu");
        Build.Sprite("Sprite", go.transform);
        go.AddComponent<Animator>().AddState("Swim");
        var b = go.AddComponent<BaiacuController>();
        b.scream = new AudioClip("BaiacuScream", 2);
        b.eatFood = new AudioClip("BaiacuEat");
        return Engine.Prefab(go);
    }

    /// <summary>The guará: GuaraController with its sprite, clips and animator; box colliders on its
    /// body for rocks to hit; its charging effect and its beak (Bico, tagged BicoGuara, inactive),
    /// which reaches down to the crab on the drained water's bottom when it stands at its go point.
    /// It leaves totalTime after the water starts draining: 20 s leave it about timeLanded (10 s) on
    /// the ground after the drain (6 s) and its arrival (3.1 s).</summary>
    public static GameObject Guara()
    {
        var go = Build.Obj("Guara");
        var g = go.AddComponent<GuaraController>();
        g.totalTime = 20;
        g.anim = go.AddComponent<Animator>().AddState("Fly");
        g.sprite = Build.Sprite("Sprite", go.transform);
        var body = go.AddComponent<BoxCollider2D>();
        body.offset = new Vector2(0, 1.6f);
        body.size = new Vector2(1.4f, 2);
        var head = go.AddComponent<BoxCollider2D>();
        head.offset = new Vector2(0.5f, 3);
        head.size = new Vector2(0.8f, 0.8f);
        g.bick = Build.Obj("Bico", go.transform, 0, -1.1f, false);
        g.bick.tag = "BicoGuara";
        g.bick.AddComponent<BoxCollider2D>().size = new Vector2(0.4f, 0.6f);
        g.chargingEffect = Build.Sprite("ChargingEffect", go.transform, 0, 1.6f, false).gameObject;
        g.guaraHitRock = new AudioClip("GuaraHitRock");
        g.waterDown = new AudioClip("WaterDown", 6);
        g.waterUp = new AudioClip("WaterUp", 6);
        return Engine.Prefab(go);
    }

    /// <summary>A dolly cart on a straight path from one world point to another.</summary>
    public static CinemachineDollyCart Cart(string name, Transform parent, Vector3 from, Vector3 to)
    {
        var path = Build.Add<CinemachinePath>(name + "Path", parent);
        path.m_Waypoints = new[] { new CinemachinePath.Waypoint { position = from }, new CinemachinePath.Waypoint { position = to } };
        var cart = Build.Add<CinemachineDollyCart>(name, parent, from.x, from.y);
        cart.m_Path = path;
        return cart;
    }
}
