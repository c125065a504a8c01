// Scene builders: each scene is a root object built inactive, filled by Engine.Fill, given the values a scene
// would hold (Finish), then activated. GameScene is in GameScene.cs.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.UI;
using Res = GameResourceControl.ResourceType;

public static partial class Scenes
{
    private const BindingFlags All = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic;

    private static GameObject _root;

    public static void Register()
    {
        _root = null;
        Scene("LaunchScene", r => Add<LaunchUIControl>("Launch", r));
        Scene("PolicyScene", r => Add<PolicyUIControl>("Policy", r));
        Scene("ErrorScene", r => Add<ErrorUIControl>("Error", r));
        Scene("NetworkTestScene", r => Add<NetworkTestControl>("NetworkTest", r));
        Scene("ScenarioScene", BuildScenario);
        Scene("GameScene", BuildGame);
    }

    private static void Scene(string name, Action<Transform> build)
    {
        Engine.RegisterScene(name, () =>
        {
            var root = _root = Root(name);
            build(root.transform);
            Build(root);
            root.SetActive(true);
        });
    }

    private static void BuildScenario(Transform r)
    {
        var res = Add<GameResourceControl>("Resource", r);
        var text = Add<RpgTextControl>("RpgText", r);
        text.GetComponent<RectTransform>().sizeDelta = new Vector2(300, 80);
        Many<Text>(text, "_txtList", 4, "Line");
        var father = Add<FatherControl>("Father", r);
        var fade = Add<UIFadeViewControl>("Fade", r);
        Link(Add<ScenarioUIControl>("Scenario", r), res, text, father, fade);
    }

    // ---- helpers ----

    // Every live, active component under the current scene's root (inactive ones too if asked).
    public static IEnumerable<Component> Live(bool includeInactive = false)
    {
        return _root == null ? Enumerable.Empty<Component>() : _root.GetComponentsInChildren<Component>(includeInactive);
    }

    public static GameObject Root(string name)
    {
        var go = Engine.Create(name, null);
        go.SetActive(false);
        return go;
    }

    public static T Add<T>(string name, Transform parent) where T : Component
    {
        return (T)Engine.Create(name, parent, typeof(T)).GetComponent(typeof(T));
    }

    public static GameObject Node(string name, Transform parent, params Type[] types)
    {
        return Engine.Create(name, parent, types);
    }

    // Fills every null reference, then sets the values a scene holds.
    public static void Build(GameObject root)
    {
        Engine.Fill(root);
        Finish(root);
    }

    public static void Set(object o, string field, object value)
    {
        Field(o.GetType(), field).SetValue(o, value);
    }

    public static T Get<T>(object o, string field)
    {
        return (T)Field(o.GetType(), field).GetValue(o);
    }

    private static FieldInfo Field(Type t, string name)
    {
        for (var x = t; x != null; x = x.BaseType)
        {
            var f = x.GetField(name, All | BindingFlags.DeclaredOnly);
            if (f != null)
            {
                return f;
            }
        }
        throw new MissingFieldException(t.Name, name);
    }

    // A list field of n new children carrying T, each filled.
    public static List<T> Many<T>(Component owner, string field, int n, string name) where T : Component
    {
        var list = new List<T>();
        for (int i = 0; i < n; i++)
        {
            var c = Add<T>(name + i, owner.transform);
            Engine.Fill(c.gameObject);
            list.Add(c);
        }
        Set(owner, field, list);
        return list;
    }

    // Sets each null reference field of c whose type fits one of the candidates (references between controllers).
    public static void Link(Component c, params Component[] cands)
    {
        for (var t = c.GetType(); t != null && t != typeof(MonoBehaviour); t = t.BaseType)
        {
            foreach (var f in t.GetFields(All | BindingFlags.DeclaredOnly))
            {
                var hit = cands.FirstOrDefault(x => f.FieldType.IsInstanceOfType(x)
                    && (f.FieldType != typeof(Transform) || Key(x.name) == Key(f.Name)));
                if (hit != null && f.GetValue(c) as UnityEngine.Object == null)
                {
                    f.SetValue(c, hit);
                }
            }
        }
    }

    private static string Key(string s)
    {
        s = s.TrimStart('_').ToLowerInvariant();
        return s.EndsWith("tf") ? s.Substring(0, s.Length - 2) : s;
    }

    public static void Part(GameResourcePartControl p, Res type, int texId)
    {
        Set(p, "_type", type);
        Set(p, "_texId", texId);
    }

    private static void Part(Component owner, string field, Res type, int texId)
    {
        Part(Get<GameResourcePartControl>(owner, field), type, texId);
    }

    private static List<T> Of<T>(GameObject root)
    {
        return root.GetComponentsInChildren<T>(true).ToList();
    }

    // References a scene leaves null (code finds or makes them): the BtnCtl of a view that is no tab, a part's
    // _resourceCtl, the hero's runtime area.
    private static readonly (Type, string)[] Unset =
    {
        (typeof(UIViewControl), "BtnCtl"),
        (typeof(GameResourcePartControl), "_resourceCtl"),
        (typeof(GamePlayerControl), "_areaCtl"),
    };

    // The values a scene (or prefab) holds that code needs; by component type, so any scene/prefab gets them.
    public static void Finish(GameObject root)
    {
        foreach (var (type, f) in Unset)
        {
            foreach (var c in Of<Component>(root).Where(x => type.IsInstanceOfType(x)))
            {
                if (Get<Component>(c, f) is Component v && v.name == f && v.transform.parent == c.transform)
                {
                    Drop(v);
                    Set(c, f, null);
                }
            }
        }
        foreach (var c in Of<UIBonusDialogViewControl>(root))
        {
            var daily = new[] { RewardType.GOLD, RewardType.GEM, RewardType.GOLD, RewardType.GEM, RewardType.TREASURE };
            var parts = Many<UIBonusPartControl>(c, "_dailyPartList", 5, "Daily");
            for (int i = 0; i < 5; i++)
            {
                parts[i].Type = daily[i];
            }
            parts = Many<UIBonusPartControl>(c, "_firstPartList", 3, "First");
            for (int i = 0; i < 3; i++)
            {
                parts[i].Type = daily[i + 2];
            }
        }
        foreach (var c in Of<QuestInfoGroupControl>(root))
        {
            Many<QuestInfoControl>(c, "_questInfoCtlList", 3, "Quest");
        }
        foreach (var c in Of<GameRebornStageControl>(root))
        {
            var lights = Many<GameRebornLightControl>(c, "_lightList", 4, "Light");
            for (int i = 0; i < lights.Count; i++)
            {
                Set(lights[i], "_delay", 0.2f * i);
            }
        }
        foreach (var c in Of<ScrollerControl>(root))
        {
            var old = Get<ScrollerCellControl>(c, "_cellPrefab");
            var name = c is EquipScrollerControl e
                ? (e.Type == EquipScrollerType.WEAPON ? "WeaponScrollerCellControl" : "WearScrollerCellControl")
                : c.GetType().Name.Replace("ScrollerControl", "ScrollerCellControl");
            Set(c, "_cellPrefab", Prefabs.Cell(name));
            Drop(old);
        }
        foreach (var c in Of<UIProgressControl>(root).Where(x => x.BarWidthMax == x.BarWidthMin))
        {
            c.BarWidthMax = c.BarWidthMin + 100f;
        }
        foreach (var c in Of<UIFadeViewControl>(root))
        {
            foreach (var f in new[] { "_topViewImg", "_bottomViewImg" })
            {
                var img = Get<Image>(c, f);
                if (img.sprite == null)
                {
                    img.sprite = Sprite.Create(new Texture2D(4, 4), new Rect(0, 0, 4, 4), new Vector2(0.5f, 0.5f), 100f);
                }
            }
        }
        foreach (var c in Of<UIHeaderControl>(root))
        {
            foreach (var f in new[] { "_rightTxt", "_leftTxt" })
            {
                var t = Get<Component>(c, f);
                if (t.GetComponent<UITextControl>() == null)
                {
                    t.gameObject.AddComponent<UITextControl>();
                }
            }
        }
        foreach (var c in Of<GameBgControl>(root).Where(x => x.GetComponentInChildren<GameResourcePartControl>(true) == null))
        {
            for (int i = 1; i <= 4; i++)
            {
                Part(Add<GameResourcePartControl>("Layer" + i, c.transform), Res.BG, i);
            }
        }
        foreach (var c in Of<FatherControl>(root))
        {
            Part(c, "_resPartCtl", Res.FATHER, (int)GameResourceControl.FatherTexId.KEEP);
        }
    }

    // Removes an object Engine.Fill made where the scene has another (or none).
    private static void Drop(Component c)
    {
        if (c != null && !Prefabs.IsAsset(c.gameObject))
        {
            c.gameObject.SetActive(false);
            c.transform.SetParent(null);
            UnityEngine.Object.Destroy(c.gameObject);
        }
    }

    // A stage hero: container with the head/body/bodyfg parts and the hammer (its part is the weapon part).
    public static GamePlayerControl Player(string name, Transform parent, PlayerPriority priority)
    {
        var p = Add<GamePlayerControl>(name, parent);
        p.Priority = priority;
        var box = Node("Container", p.transform).transform;
        Set(p, "_containerTf", box);
        int keep = (int)GameResourceControl.PlayerTexId.KEEP;
        foreach (var (f, type) in new[] { ("_bodyResPartCtl", Res.PLAYER_BODY), ("_bodyfgResPartCtl", Res.PLAYER_BODYFG),
            ("_headResPartCtl", Res.PLAYER_HEAD) })
        {
            var part = Add<GameResourcePartControl>(f.Trim('_'), box);
            Part(part, type, keep);
            Set(p, f, part);
        }
        var hammer = Add<GameHammerControl>("Weapon", box);
        var wpart = hammer.GetComponent<GameResourcePartControl>();
        Part(wpart, Res.PLAYER_WEAPON, (int)GameResourceControl.WeaponTexId.WEAPON);
        var eff = Add<GameResourcePartControl>("WeaponEff", hammer.transform);
        Part(eff, Res.PLAYER_WEAPON, (int)GameResourceControl.WeaponTexId.EFF);
        Set(hammer, "_effResPartCtl", eff);
        Set(p, "_weaponResPartCtl", wpart);
        p._weaponCtl = hammer;
        // The shadow (special 3) copies the hero's own parts.
        var shadow = Add<GameShadowPlayerControl>("Shadow", p.transform);
        shadow.gameObject.SetActive(false);
        Set(p, "_shadowCtl", shadow);
        foreach (var (f, src) in new[] { ("_weaponResCtl", "_weaponResPartCtl"), ("_headResCtl", "_headResPartCtl"),
            ("_bodyResCtl", "_bodyResPartCtl"), ("_bodyfgResCtl", "_bodyfgResPartCtl") })
        {
            Set(shadow, f, Get<GameResourcePartControl>(p, src));
        }
        return p;
    }
}
