// GameScene (reference FLOW.md section 3): world (registry, loop, resources, stage with its containers and the hero,
// background, treasure and reborn stages), UI (GameUIControl on a 320x568 canvas, the menu tab tree, the tap area).
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public static partial class Scenes
{
    private static void BuildGame(Transform r)
    {
        var access = Add<GameAccessControl>("GameAccess", r);
        var cam = Node("Main Camera", r, typeof(Camera), typeof(GameCameraControl));
        cam.tag = "MainCamera";
        var res = Add<GameResourceControl>("Resource", r);
        var game = Add<GameControl>("Game", r);
        var stage = Node("Stage", r).transform;
        var links = new List<Component> { cam.GetComponent<GameCameraControl>(), res, game, stage };
        foreach (var n in new[] { "ObjContainer", "InfoContainer", "FixContainer", "WaveMask" })
        {
            links.Add(Node(n, stage).transform);
        }
        foreach (var n in new[] { "CoverFg", "BlackoutBg", "Spotlight" })
        {
            links.Add(Node(n, stage, typeof(SpriteRenderer)).transform);
        }
        links.Add(Player("Player", stage, PlayerPriority.MAIN));
        links.Add(Add<GameBgControl>("Bg", r));

        var treasure = Add<GameTreasureStageControl>("TreasureStage", r);
        var tStage = Node("Stage", treasure.transform).transform;
        Set(treasure, "_stageTf", tStage);
        var tPlayer = Player("Player", tStage, PlayerPriority.SUB);
        Set(tPlayer, "_containerTf", tPlayer.transform); // the treasure stage follows and aims from the hero's own position (gametreasurestage.cs:49,138)
        Set(treasure, "_playerCtl", tPlayer);
        var reborn = Add<GameRebornStageControl>("RebornStage", r);
        var rStage = Node("Stage", reborn.transform).transform;
        var rBox = Node("PlayerContainer", rStage).transform;
        Set(reborn, "_stageTf", rStage);
        Set(reborn, "_playerContainerTf", rBox);
        Set(reborn, "_playerCtl", Player("Player", rBox, PlayerPriority.SUB));
        links.Add(treasure);
        links.Add(reborn);

        var ui = Add<GameUIControl>("Canvas", r);
        ui.GetComponent<RectTransform>().sizeDelta = new Vector2(320, 568);
        links.Add(ui);
        links.Add(Add<UIFadeViewControl>("FadeView", ui.transform));
        var content = Node("Content", ui.transform).GetComponent<RectTransform>();
        Set(ui, "_contentViewTf", content);
        Set(ui, "_rootTabViewCtl", Menu(content));
        var tap = Node("Tap", ui.transform, typeof(Button), typeof(EventTrigger));
        Set(ui, "_tapBtn", tap.GetComponent<Button>());
        var trigger = tap.GetComponent<EventTrigger>();
        Entry(trigger, EventTriggerType.PointerDown, ui.OnTouchDown);
        Entry(trigger, EventTriggerType.PointerUp, ui.OnTouchUp);
        Many<SpecialBtnControl>(ui, "_spBtnCtlList", 5, "Special");
        Link(access, links.ToArray());
    }

    private static void Entry(EventTrigger t, EventTriggerType type, Action a)
    {
        var e = new EventTrigger.Entry { eventID = type };
        e.callback.AddListener(d => a());
        t.triggers.Add(e);
    }

    // The menu: root tab view (its header first) -> sub tab views (header first) -> leaf scrollers.
    private static UIRootTabViewControl Menu(Transform parent)
    {
        var menu = Node("Menu", parent);
        var header = Node("Header", menu.transform, typeof(UIHeaderControl), typeof(UIRootTabGroupControl), typeof(CanvasGroup));
        header.GetComponent<CanvasGroup>().ignoreParentGroups = true; // the tab bar stays on screen while the menu is down
        var root = menu.AddComponent<UIRootTabViewControl>(); // after its header: the header's Awake comes first
        Set(root, "_rootTabGrpCtl", header.GetComponent<UIRootTabGroupControl>());
        Set(header.GetComponent<UIRootTabGroupControl>(), "Parent", root);
        var tabs = new (string, TabButtonDataType, (Type, TabButtonDataType, object)[])[]
        {
            ("Player", TabButtonDataType.ROOT_PLAYER, new (Type, TabButtonDataType, object)[]
            {
                (typeof(SkillScrollerControl), TabButtonDataType.SKILL, null),
                (typeof(SpecialScrollerControl), TabButtonDataType.SPECIAL, null),
            }),
            ("Equip", TabButtonDataType.ROOT_EQUIP, new (Type, TabButtonDataType, object)[]
            {
                (typeof(EquipScrollerControl), TabButtonDataType.WEAPON, EquipScrollerType.WEAPON),
                (typeof(EquipScrollerControl), TabButtonDataType.HEAD, EquipScrollerType.HEAD),
                (typeof(EquipScrollerControl), TabButtonDataType.BODY, EquipScrollerType.BODY),
                (typeof(EquipScrollerControl), TabButtonDataType.ACC, EquipScrollerType.ACC),
                (typeof(CollectionScrollerControl), TabButtonDataType.__SIMPLE_MENU__, CollectionId.WEAPON),
            }),
            ("Shop", TabButtonDataType.__SIMPLE_MENU__, new (Type, TabButtonDataType, object)[]
            {
                (typeof(ShopScrollerControl), TabButtonDataType.__SIMPLE_MENU__, ShopType.USE),
                (typeof(ShopScrollerControl), TabButtonDataType.__SIMPLE_MENU__, ShopType.PURCHASE),
            }),
            ("Status", TabButtonDataType.ROOT_STATUS, new (Type, TabButtonDataType, object)[]
            {
                (typeof(StatusScrollerControl), TabButtonDataType.__SIMPLE_MENU__, null),
                (typeof(AchievementScrollerControl), TabButtonDataType.ACHEVEMENT, null),
                (typeof(LeaderboardScrollerControl), TabButtonDataType.LEADERBOARDS, null),
            }),
            ("Setting", TabButtonDataType.ROOT_SETTING, new (Type, TabButtonDataType, object)[]
            {
                (typeof(SettingScrollerControl), TabButtonDataType.__SIMPLE_MENU__, null),
                (typeof(HowtoScrollerControl), TabButtonDataType.HOWTO, null),
                (typeof(CreditScrollerControl), TabButtonDataType.__SIMPLE_MENU__, null),
            }),
        };
        var subs = new List<UIViewControl>();
        foreach (var (name, type, leaves) in tabs)
        {
            var sub = Add<UITabViewControl>(name, root.transform);
            sub.BtnCtl = Tab(name + "Tab", header.transform, type, sub);
            var sh = Node("Header", sub.transform, typeof(UIHeaderControl), typeof(UISubTabGroupControl)).transform;
            Set(sh.GetComponent<UISubTabGroupControl>(), "Parent", sub);
            var views = new List<UIViewControl>();
            foreach (var (lt, dt, value) in leaves)
            {
                var v = (UIViewControl)Node(lt.Name.Replace("Control", "") + views.Count, sub.transform, lt).GetComponent(lt);
                v.BtnCtl = Tab(v.name + "Tab", sh, dt, v);
                if (v is EquipScrollerControl e)
                {
                    e.Type = (EquipScrollerType)value;
                }
                else if (v is ShopScrollerControl)
                {
                    Set(v, "_type", value);
                }
                else if (v is CollectionScrollerControl c)
                {
                    c.Id = (CollectionId)value;
                }
                views.Add(v);
            }
            Set(sub, "_viewList", views);
            subs.Add(sub);
        }
        Set(root, "_viewList", subs);
        return root;
    }

    private static TabButtonControl Tab(string name, Transform parent, TabButtonDataType type, UIViewControl view)
    {
        var b = Add<TabButtonControl>(name, parent);
        b.ViewCtl = view;
        Set(b, "_dataType", type);
        return b;
    }
}
