/*
 * Drives the potato-planting and salad-sauce scenes with simulated drags, then asserts on
 * positions, armature animation names, logged sound plays and scene changes as the engine clock
 * moves on. Each test builds its scene inside Scene and then alternates Drop calls with Engine.Run
 * steps. Every assertion therefore depends on the total time run since the scene was built, so
 * changing one Run length shifts every later check. Item gives each draggable the same collider,
 * animation child, particle system and field values.
 */
using System.Linq;
using DragonBones;
using UnityEngine;
using Animation = UnityEngine.Animation;
using Xunit;

public class FarmTests : GameTest
{
    /// <summary>
    /// Builds a draggable item under parent. It gets a 2D collider for trigger hits and a child
    /// holding both an Animation and a ParticleSystem, which later GetComponentInChildren calls
    /// find. Scenes.Set takes name/value pairs: the success sound "按钮", the failure sound "失败", an
    /// offset of one unit up, and delays of 0.5 and 2 seconds.
    /// </summary>
    static T Item<T>(string name, GameObject parent, GameObject[] targets) where T : ItemCtrlBase
    {
        var item = Scenes.Add<T>(name, parent);
        item.gameObject.AddComponent<BoxCollider2D>();
        Scenes.Add<Animation>("Anim", item.gameObject).gameObject.AddComponent<ParticleSystem>();
        Scenes.Set(item, "Targets", targets, "AudioEffect", "按钮", "FailAE", "失败", "Offset", Vector3.up, "PsDelayTime", 0.5f, "DelayTime", 2f);
        return item;
    }

    [Fact]
    public void SeedsAndWaterGrowThePotatoes()
    {
        // Declared outside the builder so the lambda passed to Scene can fill them and the
        // assertions after it can read them.
        SeedBagCtrl[] bags = null;
        DropWaterCtrl[] drops = null;
        GameObject[] holes = null;
        SeedGrownUp[] plants = null;
        Scene(() =>
        {
            var mgr = Scenes.Add<PotatoesMgr>("Mgr");
            GameObject seeds = Scenes.Make("Seeds"), water = Scenes.Make("Water");
            water.SetActive(false);
            holes = Enumerable.Range(0, 4).Select(i => Scenes.Make("Hole" + i, null, typeof(BoxCollider2D), typeof(UnityArmatureComponent))).ToArray();
            // name[4] is the digit after "Hole", so for example Hole2 is placed at (2, -3, 0).
            foreach (var h in holes) h.transform.position = new Vector3(h.name[4] - '0', -3, 0);
            // One bag per hole, all under Seeds, and each bag accepts any of the four holes as a
            // target.
            bags = holes.Select(h => Item<SeedBagCtrl>("Bag", seeds, holes)).ToArray();
            foreach (var b in bags) b.AnimNames = new[] { "Seed", "Grow" };
            // Eight drops under the inactive Water object: four are poured on hole 0 first, and
            // the other four later.
            drops = Enumerable.Range(0, 8).Select(i => Item<DropWaterCtrl>("Drop", water, holes)).ToArray();
            plants = holes.Select(h => Scenes.Make("Plant", null, typeof(BoxCollider2D), typeof(UnityArmatureComponent), typeof(SeedGrownUp)).GetComponent<SeedGrownUp>()).ToArray();
            foreach (var p in plants)
            {
                // Plant colliders start disabled; the check after the first watering expects plant
                // 0's collider to be enabled.
                p.GetComponent<Collider2D>().enabled = false;
                Scenes.Set(p, "AnimNames", new[] { "a", "b", "c" }, "AnimNames2", new[] { "d", "e" });
            }
            Scenes.Set(mgr, "_dropSeed", seeds, "_dropWater", water);
        });
        // After 0.75 s the first voice has played once and the finger hint is at y -1.5, rounded
        // to one decimal so float drift does not matter.
        Engine.Run(0.75f);
        Assert.Equal((1, -1.5), (Played("种土豆1"), System.Math.Round(Finger_Tips.Instance.transform.position.y, 1)));
        // A floor collider is not in Targets, so the drop fails: the failure sound plays and the
        // bag goes back to the origin where it was created.
        Drop(bags[0], Scenes.Make("Floor", null, typeof(BoxCollider2D)));
        Engine.Run(1f);
        Assert.Equal((1, Vector3.zero), (Played("失败"), bags[0].transform.position));
        Drop(bags[0], holes[2]);
        Engine.Run(0.5f);
        var hole = holes[2].GetComponent<UnityArmatureComponent>().animation;
        // Half a second after a good drop, the bag sits at hole 2 plus the one-unit Offset,
        // (2,-3,0)+(0,1,0). Its particles are playing and the hole has not animated yet; "Seed"
        // follows at 1 s and "Grow" at 2 s.
        Assert.Equal((new Vector3(2, -2, 0), true, null), (bags[0].transform.position, bags[0].GetComponentInChildren<ParticleSystem>().isPlaying, hole.lastAnimationName));
        Engine.Run(0.5f);
        Assert.Equal("Seed", hole.lastAnimationName);
        Engine.Run(1f);
        Assert.Equal(("Grow", false, 1), (hole.lastAnimationName, bags[0].gameObject.activeSelf, Played("按钮")));
        // Bags 1 to 3 are planted together. Water drops stay hidden through 3.95 s, then appear by
        // 4.05 s once the Seeds parent is hidden.
        for (int i = 1; i < 4; i++) Drop(bags[i], holes[i]);
        Engine.Run(3.95f);
        Assert.False(drops[0].gameObject.activeInHierarchy);
        Engine.Run(0.1f);
        Assert.True(drops[0].gameObject.activeInHierarchy && !bags[1].transform.parent.gameObject.activeSelf);
        int grown = 0;
        // Registered only after planting, so grown counts just the PotatoesGrownUp messages sent
        // while watering.
        MessageCenter.AddMsgListener("PotatoesGrownUp", m => grown++);
        // The first four drops all target hole 0. Plant 0 reaches "a" at 2 s and "b" at 3 s with
        // four growth sounds, then "c" at 5 s with four messages and its collider enabled.
        foreach (var d in drops.Take(4)) Drop(d, holes[0]);
        Engine.Run(2f);
        var plant = plants[0].GetComponent<UnityArmatureComponent>().animation;
        Assert.Equal("a", plant.lastAnimationName);
        Engine.Run(1f);
        Assert.Equal(("b", 4), (plant.lastAnimationName, Played("长大一个级别")));
        Engine.Run(2f);
        Assert.Equal(("c", 4, true), (plant.lastAnimationName, grown, plants[0].GetComponent<Collider2D>().enabled));
        // The second four drops move plant 0 on to "e", giving eight messages and eight growth
        // sounds in total.
        foreach (var d in drops.Skip(4)) Drop(d, holes[0]);
        Engine.Run(3f);
        Assert.Equal(("e", 4, 8), (plant.lastAnimationName, grown, Played("长大一个级别")));
        Engine.Run(1f);
        // One second later the Test scene is still active; three seconds after that SceneLoading
        // is active and is heading for "挖土豆".
        Assert.Equal((8, "Test"), (grown, Active));
        Engine.Run(3f);
        Assert.Equal(("SceneLoading", "挖土豆"), (Active, SceneMgr.Instance.SceneName));
    }

    [Fact]
    public void SauceGoesOnTheSaladAndTheNextItemShows()
    {
        SaladSauceCtrl sauce = null;
        GameObject bowl = null, next = null;
        SpriteRenderer poured = null;
        Scene(() =>
        {
            var mgr = Scenes.Add<MakeSaladMgr>("Mgr");
            bowl = Scenes.Make("Bowl", null, typeof(BoxCollider2D));
            bowl.transform.position = new Vector3(0, -2, 0);
            // The sauce has no parent and only one target, the bowl at (0, -2, 0).
            sauce = Item<SaladSauceCtrl>("Sauce", null, new[] { bowl });
            poured = Scenes.Add<SpriteRenderer>("Poured");
            // Starts fully transparent; the last assertion expects alpha 1 after the pour.
            poured.color = new Color(1, 1, 1, 0);
            sauce._goSaladSauce = poured.gameObject;
            next = Scenes.Make("Next");
            next.SetActive(false);
            Engine.SetField(mgr, "_goItems", new[] { next });
        });
        // Runs one frame so the scene's components have run once before the drag.
        Engine.Frame();
        Drop(sauce, bowl);
        // The collider is switched off as soon as a good drop happens, before any time passes.
        Assert.False(sauce.GetComponent<Collider2D>().enabled);
        Engine.Run(0.5f);
        // After 0.5 s the sauce sits at the bowl plus Offset, (0,-1,0), and is playing "倒东西"; the
        // button sound and "土豆沙拉1" have each played once.
        Assert.Equal((new Vector3(0, -1, 0), true, 1, 1), (sauce.transform.position, sauce.GetComponentInChildren<Animation>().IsPlaying("倒东西"), Played("按钮"), Played("土豆沙拉1")));
        Engine.Run(0.5f);
        Assert.True(sauce.GetComponentInChildren<ParticleSystem>().isPlaying);
        Engine.Run(1.5f);
        // GameObject.Find returns null once the sauce object is destroyed, about 2.5 s after the
        // drop; by then the next item has been activated.
        Assert.True(GameObject.Find("Sauce") == null && next.activeSelf);
        Engine.Run(0.5f);
        Assert.Equal(1f, poured.color.a);
    }
}
