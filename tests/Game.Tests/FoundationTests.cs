/*
 * Checks small runtime building blocks: MemoryPool reuse, inclusive random ranges, SmallUniqueId
 * wrap-around and equality, RandomChance's one-in-N blocks, event delivery on GameServerObject,
 * highlighter setup by HighlighterOccluder, and RenderClothesToTexture drawing equipment pieces
 * into avatar slots. Every test starts from Engine.Reset. The assembly attribute below stops tests
 * from running at the same time, because that engine state is shared by all test classes.
 */
using System.Collections.Generic;
using AlsaRa.Server;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Game.Tests
{
    public class FoundationTests
    {
        /// <summary>
        /// Empty subclass so the test can add a GameServerObject as a component.
        /// </summary>
        private class Marker : GameServerObject
        {
        }

        public FoundationTests()
        {
            Engine.Reset();
        }

        [Fact]
        public void X2_ValuesAndPools()
        {
            // With nothing freed, each Get returns a new list; Free puts one back and the next Get
            // returns that same instance.
            MemoryPool<List<int>> pool = new MemoryPool<List<int>>(1);
            List<int> first = pool.Get();
            Assert.NotSame(first, pool.Get());
            pool.Free(first);
            Assert.Same(first, pool.Get());

            HashSet<int> seen = new HashSet<int>();
            MinMaxInt range = new MinMaxInt { Min = 2, Max = 4 };
            // 300 draws make it all but certain that every value of the inclusive range 2..4
            // appears, and the set equality also proves no value outside it does.
            for (int i = 0; i < 300; i++)
            {
                seen.Add(range.GetRandom());
            }
            Assert.Equal(new HashSet<int> { 2, 3, 4 }, seen);
            float f = new MinMaxFloat { Min = 1f, Max = 1.5f }.GetRandom();
            Assert.InRange(f, 1f, 1.5f);

            // Advancing from uint.MaxValue wraps to 0, which equals Nill.
            SmallUniqueId id = new SmallUniqueId(uint.MaxValue);
            Assert.Equal(new SmallUniqueId(0), id.GetNextId());
            Assert.True(SmallUniqueId.Nill == new SmallUniqueId(0));
            Assert.False(id.Equals(null));
        }

        [Fact]
        public void X2_RandomChanceRollsTrueOncePerCapacity()
        {
            // Capacity 4: every block of four rolls gives exactly one true, checked over five
            // blocks.
            RandomChance chance = new RandomChance(4);
            for (int block = 0; block < 5; block++)
            {
                int trues = 0;
                for (int i = 0; i < 4; i++)
                {
                    trues += chance.Roll() ? 1 : 0;
                }
                Assert.Equal(1, trues);
            }
        }

        [Fact]
        public void X2_GameServerObjectEventsReachListenersFromTheFrameLoop()
        {
            GameObject go = new GameObject("Marker");
            Marker marker = go.AddComponent<Marker>();
            List<string> heard = new List<string>();
            OnEvenTriggeredDelegate listener = (sender, args) => heard.Add("a");
            marker.SubscribeEvent(GameServerObjectEventId.Created, listener);
            // Both Created listeners are registered before any frame runs.
            marker.SubscribeEvent(GameServerObjectEventId.Created, (sender, args) => heard.Add("b"));
            marker.SubscribeEvent(GameServerObjectEventId.OnAfterDeath, listener);

            // One frame delivers Created to its listeners in subscription order, while the
            // OnAfterDeath listener stays silent because that event has not been raised.
            Engine.RunFrame(1f / 60f);
            Assert.Equal(new[] { "a", "b" }, heard);

            // Unsubscribing is per event id: the same delegate still hears OnAfterDeath, giving
            // "b" then "a".
            marker.UnsubscribeEvent(GameServerObjectEventId.Created, listener);
            marker.RaiseEvent(GameServerObjectEventId.Created);
            marker.RaiseEvent(GameServerObjectEventId.OnAfterDeath);
            Assert.Equal(new[] { "a", "b", "b", "a" }, heard);
        }

        [Fact]
        public void X3_OccluderAddsItsHighlighterAndMarksItOnEnable()
        {
            GameObject go = new GameObject("Wall");
            // The object is inactive while the component is added, so the Highlighter has to exist
            // before any enable.
            go.SetActive(false);
            HighlighterOccluder occluder = go.AddComponent<HighlighterOccluder>();
            occluder.seeThrough = false;
            HighlightingSystem.Highlighter highlighter = go.GetComponent<HighlightingSystem.Highlighter>();
            Assert.NotNull(highlighter);

            // Activating runs the enable step, which marks the highlighter as an occluder and
            // copies seeThrough = false.
            go.SetActive(true);
            Assert.True(highlighter.occluder);
            Assert.False(highlighter.seeThrough);
        }

        [Fact]
        public void X3_RenderClothesToTextureDrawsTheSkinThenEachPieceItFinds()
        {
            AvatarClothesSystem clothes = new GameObject("Clothes").AddComponent<AvatarClothesSystem>();
            AvatarClothesSystem.SlotWithAttachments slot = new AvatarClothesSystem.SlotWithAttachments { Name = "Weapon" };
            // The slot's attachment name has a "weapon/" prefix while the clothing piece names
            // only "Gladius", and the lookup is still expected to match them.
            slot.Attachments.Add(new Spine.Attachment("weapon/Gladius"));
            slot.UVs.Add(Vector2.zero);
            clothes.Slots.Add(slot);
            EquipmentItemData gear = new GameObject("Gladius").AddComponent<EquipmentItemData>();
            gear.ClothingPieces.Add(new EquipmentItemData.ClothingPiece { Slot = "Weapon", AttachmentName = "Gladius", Texture = new Texture2D(500, 250) });
            // No slot named Cape exists, so this piece is skipped and logged.
            gear.ClothingPieces.Add(new EquipmentItemData.ClothingPiece { Slot = "Cape", AttachmentName = "Red", Texture = new Texture2D(8, 8) });
            RenderClothesToTexture render = new GameObject("Renderer").AddComponent<RenderClothesToTexture>();
            render.RTCamera = new GameObject("Camera").AddComponent<Camera>();
            render.MeshQuadToRender = new GameObject("Quad").AddComponent<MeshRenderer>();
            // Drains the log so the final assertion sees only what RenderTexture logged.
            Engine.TakeLog();

            render.RenderTexture(clothes, new Texture2D(2048, 1024), new List<EquipableItem> { gear.gameObject.AddComponent<EquipableItem>() }, null);
            // The quad ends up showing the Gladius texture, scaled as asserted for its 500×250
            // size.
            Assert.Same(gear.ClothingPieces[0].Texture, render.MeshQuadToRender.material.mainTexture);
            Assert.Equal(new Vector3(0.5f, 0.25f, 1f), render.MeshQuadToRender.transform.localScale);
            Assert.Equal(CameraClearFlags.Nothing, render.RTCamera.clearFlags);
            Assert.Equal(new[] { "failed find slot:Cape" }, Engine.TakeLog());
        }
    }
}
