using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using FG.Common;
using Rewired;
using ScriptableObjects;
using UnityEngine;
using Xunit;

namespace Tests.Game
{
    // Placing in the level editor scene, with one library object (a block with a scale parameter).
    public sealed class LevelEditorPlacingTests : IDisposable
    {
        private readonly LevelEditorScene _scene = new LevelEditorScene();

        public void Dispose() => _scene.Dispose();

        // A block (cost 400) placed from the library and put down at (10, 0, 5).
        private LevelEditorPlaceableObject PlaceBlock(LevelEditorManager manager, BrisaRa.LevelEditorStateReticle reticle)
        {
            Assert.True(manager.PlaceObjectFromLibrary(_scene.AddLibraryObject(400)));
            var block = reticle.SelectedObject;
            block.Position = new Vector3(10f, 0f, 5f);
            reticle.PlaceSelectedObject();
            Settle(manager);
            return block;
        }

        // Picked up as the select button does (its state before the change is recorded), moved to (x, 0, 5), put down.
        private static void MoveBlock(LevelEditorManager manager, BrisaRa.LevelEditorStateReticle reticle, LevelEditorPlaceableObject block, float x)
        {
            reticle.SetSelectedObject(block, true);
            manager.ObjectChange(block, global::LevelEditor.RecordFlags.Initial | global::LevelEditor.RecordFlags.Deleted, global::LevelEditor.RecordType.Transformed);
            block.Position = new Vector3(x, 0f, 5f);
            reticle.PlaceSelectedObject();
            Settle(manager);
        }

        private static void Settle(LevelEditorManager manager)
        {
            EngineLoop.RunFrames(2);
            Assert.True(EngineLoop.RunUntil(() => !manager.IsRestoring, 120));
            EngineLoop.RunFrames(3);
        }

        // Job 1: a library object is placed from the reticle, moved, rotated and scaled through the scale parameter of its
        // parameters menu; the budget counts each placed object and refuses one that would pass its limit, and a stocked
        // object is refused past its stock whatever the budget.
        [Fact]
        public void PlacedObjects_MoveRotateScale_AndTheBudgetRefusesPastItsLimit()
        {
            var manager = _scene.Manager;
            var placeable = _scene.AddLibraryObject(400);
            var reticle = manager.GetCurrentState<BrisaRa.LevelEditorStateReticle>();

            Assert.True(manager.PlaceObjectFromLibrary(placeable));
            var block = reticle.SelectedObject;
            Assert.NotSame(placeable, block);
            block.Position = new Vector3(10f, 0f, 5f);
            block.RotationHandler.Rotate(block.RotationData, LevelEditorHelper.RotationDirection.RotateRight);
            manager.UI.ShowParametersMenu(LevelEditorManager.ParamMenuContext.Show, block);
            var scale = UnityEngine.Object.FindObjectOfType<LevelEditorParameterMenuViewModel>().ParameterEntries[3];
            Assert.Equal("wle_scale", scale.NodeData.UnmodifiedParamName);
            scale.NodeData.OnChangedIndex(7); // 0.25 + 7 x 0.25
            reticle.OnCloseParams();
            reticle.PlaceSelectedObject();
            Settle(manager);

            Assert.Null(reticle.SelectedObject);
            Assert.Equal(new Vector3(10f, 0f, 5f), block.transform.position);
            Assert.Equal(PlaceableObjectRotationHandler.RotationSteps, block.transform.eulerAngles.y, 3);
            Assert.Equal(new Vector3(2f, 2f, 2f), block.transform.localScale);
            Assert.Equal(400, manager.CostManager.UsedBuildPoints);

            Assert.True(manager.PlaceObjectFromLibrary(placeable));
            reticle.PlaceSelectedObject();
            Settle(manager);
            Assert.Equal(800, manager.CostManager.UsedBuildPoints);

            // 800 + 400 passes the 1000 limit: nothing is made and the count stays.
            int objects = UnityEngine.Object.FindObjectsOfType<LevelEditorPlaceableObject>().Length;
            Assert.False(manager.PlaceObjectFromLibrary(placeable));
            Settle(manager);
            Assert.Equal(objects, UnityEngine.Object.FindObjectsOfType<LevelEditorPlaceableObject>().Length);
            Assert.Equal(800, manager.CostManager.UsedBuildPoints);

            // A stock of one: refused a second time though the budget has room.
            var stocked = _scene.AddLibraryObject(10, stock: 1);
            Assert.True(manager.PlaceObjectFromLibrary(stocked));
            reticle.PlaceSelectedObject();
            Settle(manager);
            Assert.False(manager.PlaceObjectFromLibrary(stocked));
        }

        // Job 1 with a pattern object (a spawner of four tiles in a diamond): placed from the library, its tiles lie at the
        // diamond's four places, not stacked on one spot.
        [Fact]
        public void PatternObject_PlacedFromTheLibrary_LaysItsTilesOutInItsPattern()
        {
            var manager = _scene.Manager;
            var reticle = manager.GetCurrentState<BrisaRa.LevelEditorStateReticle>();
            var placeable = _scene.AddLibraryObject(100);
            var tiles = new GameObject("Tiles");
            tiles.transform.SetParent(placeable.transform);
            var spawner = placeable.gameObject.AddComponent<LevelEditorCompoundObjectPatternSpawn>();
            spawner._placeableObject = placeable;
            spawner.TileParent = tiles;
            var diamond = _scene.Asset<LevelEditorCompoundDiamondPattern>();
            Tests.UI.Fields.Set(spawner, "_defautPattern", diamond);
            Tests.UI.Fields.Set(spawner, "_amountToSpawn", 4);
            var tile = LevelEditorScene.Prefab("Tile", typeof(LevelEditorCompoundSpawnObject));
            new GameObject("Mesh").transform.SetParent(tile.transform); // the child a spawned tile's turn is given to
            Tests.UI.Fields.Set(spawner, "_objectToSpawn", tile);

            Assert.True(manager.PlaceObjectFromLibrary(placeable));
            var placed = reticle.SelectedObject.GetComponent<LevelEditorCompoundObjectPatternSpawn>().TileParent.transform;
            reticle.PlaceSelectedObject();
            Settle(manager);

            Assert.Equal(4, placed.childCount);
            Assert.Equal(diamond.CalculateLocalPositions(4), Enumerable.Range(0, 4).Select(i => placed.GetChild(i).localPosition));
        }

        // A library object with a breakable tile: placed, the tile knows its object's responders as other active objects
        // do, so asking whether a transmitter can reach it answers (none here) rather than failing.
        [Fact]
        public void BreakableTile_PlacedFromTheLibrary_AnswersWhetherATransmitterCanReachIt()
        {
            var manager = _scene.Manager;
            var placeable = _scene.AddLibraryObject(100);
            var tile = placeable.gameObject.AddComponent<LevelEditorBreakableTile>();
            tile._placeableObject = placeable;
            Tests.UI.Fields.Set(tile, "_breakableStages", new[] { new Levels.Obstacles.BreakableIceStageData { tileMeshes = new Mesh[0] } });
            Tests.UI.Fields.Set(tile, "_triggerColliderEvents", placeable.gameObject.AddComponent<ColliderEvents>());
            var reticle = manager.GetCurrentState<BrisaRa.LevelEditorStateReticle>();

            Assert.True(manager.PlaceObjectFromLibrary(placeable));

            Assert.False(reticle.SelectedObject.GetComponent<LevelEditorBreakableTile>().HasValidTransmitterResponders(LevelEditorTransmitter.TransmitterType.Simple));
        }

        // The library with a second tab (platforms) whose first item is a folder holding the finish: the first tab opens on
        // a block, not a folder, and the second tab chosen opens on its folder, shown as one.
        [Fact]
        public void LibraryTabChosen_ShowsWhetherItsFirstItemIsAFolder() => WithPlatformsTab((tree, finish) =>
        {
            tree.Insert(tree.Count - 1, new TreeView.VariantTreeElement { name = "Folder", depth = 0 });
            tree.Insert(tree.Count - 1, new TreeView.VariantTreeElement { name = "Finish in folder", depth = 1, Variant = finish.Variant });
            _scene.Manager.UI.ShowObjectCarrousel(true);
            var carrousel = UnityEngine.Object.FindObjectOfType<LevelEditorCarrouselViewModel>();
            Assert.False(carrousel.IsCarrouselSelectionFolder);

            Events.Broadcaster.Instance.Broadcast(new CarrouselCategorySelectedEvent(1));

            Assert.True(carrousel.IsCarrouselSelectionFolder);
        });

        // The theme's object list, as its loading gets it, with a second tab (platforms); the body gets its tree and the
        // finish, its last item, and what it inserts is taken out again after, with the tab, the folder closed.
        private void WithPlatformsTab(Action<List<TreeView.VariantTreeElement>, TreeView.VariantTreeElement> body)
        {
            var (startGantry, finishGantry) = (ThemeManager.CurrentStartGantry, ThemeManager.CurrentFinishGantry);
            _scene.Manager.StartCoroutine(ThemeManager.LoadPreSceneAssets(true));
            Assert.True(EngineLoop.RunUntil(() => ThemeManager.CurrentFinishGantry != null, 60));
            var list = ThemeManager.GetCurrentThemeObjectLists()[0];
            var tree = (List<TreeView.VariantTreeElement>)typeof(LevelEditorObjectList).GetField("m_TreeElements", BindingFlags.Instance | BindingFlags.NonPublic).GetValue(list);
            var tabs = list.CarrouselTabsModel.CategoryTabData;
            int count = tree.Count;
            Tests.UI.Fields.Set(list.CarrouselTabsModel, "_categoryTabData", tabs.Append(new CategoryVisualData { Categories = new[] { LevelEditorPlaceableObject.Category.Platforms }, LocTag = "wle_category_platforms" }).ToArray());
            try
            {
                body(tree, tree[count - 1]);
            }
            finally
            {
                Events.Broadcaster.Instance.Broadcast(new CarrouselFolderEvent(false, 0));
                tree.RemoveRange(count - 1, tree.Count - count);
                Tests.UI.Fields.Set(list.CarrouselTabsModel, "_categoryTabData", tabs);
                (ThemeManager.CurrentStartGantry, ThemeManager.CurrentFinishGantry) = (startGantry, finishGantry);
            }
        }

        // The library's platforms tab with a folder whose first child (a block) is not shown there and whose second (the
        // finish) is: the finish chosen as the folder's first (only) item becomes the folder's variant, and the folder
        // reopened shows that item chosen.
        [Fact]
        public void LibraryFolderWithAHiddenFirstChild_KeepsTheShownItemChosen() => WithPlatformsTab((tree, finish) =>
        {
            var folder = new TreeView.VariantTreeElement { name = "Folder", depth = 0 };
            var shown = new TreeView.VariantTreeElement { name = "Finish in folder", depth = 1, Variant = finish.Variant };
            tree.Insert(tree.Count - 1, folder);
            tree.Insert(tree.Count - 1, new TreeView.VariantTreeElement { name = "Block in folder", depth = 1, Variant = tree[1].Variant });
            tree.Insert(tree.Count - 1, shown);
            _scene.Manager.UI.ShowObjectCarrousel(true);
            var carrousel = UnityEngine.Object.FindObjectOfType<LevelEditorCarrouselViewModel>();
            Events.Broadcaster.Instance.Broadcast(new CarrouselCategorySelectedEvent(1));
            EngineLoop.RunFrames(2);
            Assert.Same(folder, carrousel.CarrouselItems[0].ItemData);

            Events.Broadcaster.Instance.Broadcast(new CarrouselFolderEvent(true, 0));
            Assert.Same(shown, Assert.Single(carrousel.FolderItems).ItemData);
            Events.Broadcaster.Instance.Broadcast(new CarrouselFolderItemChangedEvent(0, 0));
            Events.Broadcaster.Instance.Broadcast(new CarrouselFolderEvent(false, 0));
            Events.Broadcaster.Instance.Broadcast(new CarrouselFolderEvent(true, 0));

            Assert.Same(shown, folder.Selected);
            Assert.Equal(0, carrousel.SelectedFolderIndex);
        });

        // A floor of three points a side made without centre points (the editor's setting): each of its eight edge points
        // is found by its row and column, and none by the centre's.
        [Fact]
        public void FloorWithoutCentrePoints_FindsEachEdgePointByItsRowAndColumn()
        {
            Assert.False(Albenia.Framework.UGCSingletonScriptableObject<global::LevelEditor.LevelEditorWallControllerSettings>.Instance.GenerateCentreGridNodes);
            var floor = new GameObject("Floor");
            floor.SetActive(false);
            var drawable = floor.AddComponent<LevelEditorDrawableData>();
            var points = floor.AddComponent<LevelEditorDrawableAttachPointsData>();
            points.Initialize(drawable);
            Tests.UI.Fields.Set(drawable, "_defaultDrawableSize", new Vector3(4f, 1f, 4f));
            drawable.ShaderScaleX = drawable.ShaderScaleZ = 3f; // 12 a side, less the borders: two steps of 4, three points
            points.GenerateWallNodes();

            int count = 0;
            foreach (var point in points.AttachPoints)
            {
                Assert.Same(point, points.GetAttachPoint(point.GridRow, point.GridColumn));
                count++;
            }
            Assert.Equal(8, count);
            Assert.Null(points.GetAttachPoint(1, 1));
        }

        // A library object with a rotation speed parameter whose stored step lies past its two speeds: placed, it turns at
        // the last speed.
        [Fact]
        public void PlacedObject_WithARotationStepPastItsSpeeds_TakesTheLastSpeed()
        {
            var manager = _scene.Manager;
            var placeable = _scene.AddLibraryObject(100);
            var speed = placeable.gameObject.AddComponent<LevelEditorRotationSpeedParameter>();
            Tests.UI.Fields.Set(speed, "_rotationSpeedSettings", new[] { new LevelEditorRotationSpeedParameter.RotationSpeedSetting { EditorName = "Slow", Multiplier = 0.5f }, new LevelEditorRotationSpeedParameter.RotationSpeedSetting { EditorName = "Fast", Multiplier = 2f } });
            Tests.UI.Fields.Set(speed, "rotationStep", 2);
            var reticle = manager.GetCurrentState<BrisaRa.LevelEditorStateReticle>();

            Assert.True(manager.PlaceObjectFromLibrary(placeable));
            var placed = reticle.SelectedObject.GetComponent<LevelEditorRotationSpeedParameter>();
            Assert.Equal(1, placed.RotationStep);
            Assert.Equal(2f, placed.currentSpeedMultiplier);
        }

        // A block scaled to 2 in its parameters menu and then switched to another variant: the new one keeps the scale.
        [Fact]
        public void ScaledObject_SwitchedToAnotherVariant_KeepsItsScale()
        {
            var manager = _scene.Manager;
            var reticle = manager.GetCurrentState<BrisaRa.LevelEditorStateReticle>();
            var other = _scene.AddLibraryObject(100);
            Assert.True(manager.PlaceObjectFromLibrary(_scene.AddLibraryObject(400)));
            manager.UI.ShowParametersMenu(LevelEditorManager.ParamMenuContext.Show, reticle.SelectedObject);
            UnityEngine.Object.FindObjectOfType<LevelEditorParameterMenuViewModel>().ParameterEntries[3].NodeData.OnChangedIndex(7); // scale 2

            ParameterUtils.ReplaceSelectedObject(other.ObjectDataOwner.DefaultVariant);
            var switched = reticle.SelectedObject;
            reticle.OnCloseParams();
            reticle.PlaceSelectedObject();
            Settle(manager);
            Assert.Equal(new Vector3(2f, 2f, 2f), switched.transform.localScale);
        }

        // Job 2: undo steps a move back and then the placing itself (the object and its cost go); redo repeats each in turn;
        // a parameter change (scale) is taken back too.
        [Fact]
        public void UndoAndRedo_ReverseAndRepeatEachChange()
        {
            var manager = _scene.Manager;
            var reticle = manager.GetCurrentState<BrisaRa.LevelEditorStateReticle>();
            var block = PlaceBlock(manager, reticle);

            MoveBlock(manager, reticle, block, 30f);
            Assert.Equal(2, manager.GUIIndex);

            manager.DoUndo(false, -1, true);
            Settle(manager);
            Assert.Equal(1, manager.GUIIndex);
            Assert.Equal(new Vector3(10f, 0f, 5f), block.transform.position);

            manager.DoUndo(false, -1, true);
            Settle(manager);
            Assert.Equal(0, manager.GUIIndex);
            Assert.False(block.gameObject.activeInHierarchy);
            Assert.Equal(0, manager.CostManager.UsedBuildPoints);

            manager.DoRedo(-1, true);
            Settle(manager);
            Assert.True(block.gameObject.activeInHierarchy);
            Assert.Equal(new Vector3(10f, 0f, 5f), block.transform.position);
            Assert.Equal(400, manager.CostManager.UsedBuildPoints);

            manager.DoRedo(-1, true);
            Settle(manager);
            Assert.Equal(2, manager.GUIIndex);
            Assert.Equal(new Vector3(30f, 0f, 5f), block.transform.position);

            // Picked up again, its scale parameter set to 2 in the parameters menu, put down; undo takes the scale back.
            reticle.SetSelectedObject(block, true);
            manager.ObjectChange(block, global::LevelEditor.RecordFlags.Initial | global::LevelEditor.RecordFlags.Deleted, global::LevelEditor.RecordType.Transformed);
            manager.UI.ShowParametersMenu(LevelEditorManager.ParamMenuContext.Show, block);
            UnityEngine.Object.FindObjectOfType<LevelEditorParameterMenuViewModel>().ParameterEntries[3].NodeData.OnChangedIndex(7);
            reticle.OnCloseParams();
            reticle.PlaceSelectedObject();
            Settle(manager);
            Assert.Equal(new Vector3(2f, 2f, 2f), block.transform.localScale);
            manager.DoUndo(false, -1, true);
            Settle(manager);
            Assert.Equal(Vector3.one, block.transform.localScale);
        }

        // A block whose first copy is free: its placings undone and redone, then a third copy placed; one copy stays free.
        [Fact]
        public void FirstFreeBlock_UndoneAndRedone_LeavesOneCopyFree()
        {
            var manager = _scene.Manager;
            var reticle = manager.GetCurrentState<BrisaRa.LevelEditorStateReticle>();
            var placeable = _scene.AddLibraryObject(400);
            Tests.UI.Fields.Set(placeable.gameObject.AddComponent<LevelEditorCostOverrideFirstFree>(), "placeable", placeable);
            for (int i = 0; i < 2; i++)
            {
                Assert.True(manager.PlaceObjectFromLibrary(placeable));
                reticle.PlaceSelectedObject();
                Settle(manager);
            }
            Assert.Equal(400, manager.CostManager.UsedBuildPoints);

            for (int i = 0; i < 2; i++)
            {
                manager.DoUndo(false, -1, true);
                Settle(manager);
            }
            for (int i = 0; i < 2; i++)
            {
                manager.DoRedo(-1, true);
                Settle(manager);
            }
            Assert.True(manager.PlaceObjectFromLibrary(placeable));
            reticle.PlaceSelectedObject();
            Settle(manager);
            Assert.Equal(800, manager.CostManager.UsedBuildPoints);
        }

        // Job 1's parameters: an object swapped in for the selected one copies each of its parameters from it (as the
        // parameters menu's swap does); a respawn parameter whose old object had none keeps its own setting.
        [Fact]
        public void RespawnParameter_CopiedFromAnObjectWithoutOne_KeepsItsSetting()
        {
            var respawn = new GameObject("Respawning").AddComponent<LevelEditorRespawnParameter>();
            respawn.SetRespawnBool(true);

            respawn.CopyActiveParameters(_scene.AddLibraryObject(400));

            var schema = new FG.Common.LevelEditor.Serialization.UGCObjectDataSchema();
            respawn.Write(schema);
            Assert.True(schema.Respawn);
        }

        // A funnel's swap parameter in its parameters menu: the two choices of its depth show as their string IDs, as a
        // plain swap parameter's do.
        [Fact]
        public void FunnelSwapParameter_InTheParametersMenu_ShowsItsChoicesAsStringIDs()
        {
            var funnel = new GameObject("Funnel").AddComponent<LevelEditorSwapFunnelChildrenParameter>();
            Tests.UI.Fields.Set(funnel, "_settings", new[] { new LevelEditorSwapChildrenParameter.SwapChildrenSetting { EditorName = "Small" }, new LevelEditorSwapChildrenParameter.SwapChildrenSetting { EditorName = "Large" } });

            var items = funnel.CreateParameterEntries(null)[0].NodeData.SelectionItems;

            Assert.Equal(new[] { "wle_param_04", "wle_param_06" }, items.Cast<string>());
        }

        // The start's pad in build mode: its stick, held right, moves the reticle and the block picked from the library
        // with it, which is put down there.
        [Fact]
        public void ThePadsStick_MovesTheReticleAndTheBlockItHolds()
        {
            var manager = _scene.Manager;
            var reticle = manager.GetCurrentState<BrisaRa.LevelEditorStateReticle>();
            var pad = new StartPad();
            try
            {
                manager.UI.DisableWelcomeScreen();
                Assert.True(manager.PlaceObjectFromLibrary(_scene.AddLibraryObject(400)));
                var block = reticle.SelectedObject;
                EngineLoop.RunFrames(2);
                pad.Joystick.SetValue(Start.Pad.HorizontalAxis, 1f);
                EngineLoop.RunFrames(20);
                pad.Joystick.SetValue(Start.Pad.HorizontalAxis, 0f);
                reticle.PlaceSelectedObject();
                Settle(manager);
                Assert.True(block.transform.position.x > 5f, block.transform.position.ToString());
                Assert.Equal(reticle.ReticlePosition, block.transform.position);
            }
            finally
            {
                pad.Dispose();
            }
        }

        // The player's pad: back, undo and the reticle's confirm on the build map, the menus' vertical axis on the editor's
        // UI navigation map.
        private static CustomController UndoPad()
        {
            var pad = ReInput.controllers.CreateCustomController("undo pad", new[] { 0 }, new[] { 1, 2, 3 });
            var player = ReInput.players.GetPlayer(0);
            player.controllers.AddController(pad, true);
            var build = new ControllerMap(Rewired.RewiredConsts.ActionCategoryMap.LevelEditor_Main, 0);
            build.Add(new ActionElementMap(Rewired.RewiredConsts.Action.Back, "Back", 1, ControllerElementType.Button, AxisRange.Full, Pole.Positive));
            build.Add(new ActionElementMap(Rewired.RewiredConsts.Action.Undo, "Undo", 2, ControllerElementType.Button, AxisRange.Full, Pole.Positive));
            build.Add(new ActionElementMap(global::LevelEditor.LevelEditorRewiredActions.PositionAndClearMultiSelect, "Confirm", 3, ControllerElementType.Button, AxisRange.Full, Pole.Positive));
            var menus = new ControllerMap(Rewired.RewiredConsts.ActionCategoryMap.UndoRedo, 0);
            menus.Add(new ActionElementMap(global::RewiredConsts.Action.Menu_UIVertical, "Vertical", 0, ControllerElementType.Axis, AxisRange.Full, Pole.Positive));
            player.controllers.maps.AddMap(pad, build);
            player.controllers.maps.AddMap(pad, menus);
            return pad;
        }

        // Held for a frame, then let go; a release is read the frame after the one it is written in.
        private static void Press(Action<bool> button)
        {
            button(true);
            EngineLoop.RunFrames(1);
            button(false);
            EngineLoop.RunFrames(2);
        }

        // Job 2 as a player does it: the pad's undo button in build mode (the map the editor turns on for it) opens the
        // undo menu on the history (the level before the first record, then a row per record, the newest selected); moving
        // up the list steps the level back, down steps it forward, never past the newest record; back closes the menu where
        // the level now is. The radial menu's undo button opens it too.
        [Fact]
        public void UndoMenu_StepsTheLevelThroughItsHistory_AsThePlayerMovesThroughTheList()
        {
            var manager = _scene.Manager;
            var reticle = manager.GetCurrentState<BrisaRa.LevelEditorStateReticle>();
            var block = PlaceBlock(manager, reticle);
            foreach (float x in new[] { 30f, 50f })
                MoveBlock(manager, reticle, block, x);
            Assert.Equal(3, manager.GUIIndex);

            var pad = UndoPad();
            manager.UI.DisableWelcomeScreen(); // the welcome screen's continue: the build map alone takes input
            EngineLoop.RunFrames(1); // the reticle skips the first frame it reads after its mode changed
            Press(down => pad.SetButtonValueById(2, down)); // undo
            var menu = UnityEngine.Object.FindObjectOfType<LevelEditor_UndoScreenViewModel>();
            var list = menu.GetComponent<LevelEditor_UndoListInputHandler>();
            Assert.True(menu.IsViewOnTop);
            Assert.Equal(BrisaRa.LevelEditorStateReticleBase.ReticleMode.Undo, reticle.CurrentReticleMode);
            Assert.Equal(4, list.OptionLength);
            Assert.Equal(3, list.CurrentIndex);
            EngineLoop.RunFrames(30); // the list takes input once the press that opened it has settled

            void Move(float direction)
            {
                Press(on => pad.SetAxisValueById(0, on ? direction : 0f));
                Settle(manager);
            }
            Move(-1f); // down from the newest record: there is nothing to redo
            Assert.Equal(3, manager.GUIIndex);
            Move(1f);
            Move(1f);
            Assert.Equal(1, manager.GUIIndex);
            Assert.Equal(new Vector3(10f, 0f, 5f), block.transform.position);
            Move(-1f);
            Assert.Equal(2, manager.GUIIndex);
            Assert.Equal(new Vector3(30f, 0f, 5f), block.transform.position);

            Press(down => pad.SetButtonValueById(1, down)); // back
            Assert.False(menu.gameObject.activeSelf);
            Assert.False(menu.IsViewOnTop);
            Assert.Equal(BrisaRa.LevelEditorStateReticleBase.ReticleMode.EmptySpace, reticle.CurrentReticleMode);
            Assert.Equal(2, manager.GUIIndex);
            Assert.Equal(new Vector3(30f, 0f, 5f), block.transform.position);

            // Deleted where the player left it: the record stepped back over goes from the history, and from the list.
            reticle.HandleDeleteObject(block, true, global::LevelEditor.RecordFlags.Initial | global::LevelEditor.RecordFlags.FadeOut);
            Settle(manager);
            Assert.False(block.gameObject.activeInHierarchy);
            Assert.Equal(3, manager.GUIIndex);
            Assert.Equal(3, menu.Records.Count);

            var undoButton = _scene.Asset<LevelEditor_RadialMenuButtonDefinition>();
            Tests.UI.Fields.Set(undoButton, "_radialAction", RadialAction.UndoMenu);
            reticle.OnRadialButtonEvent(new LevelEditor_RadialMenuButtonEvent(RadialAction.UndoMenu, 0, undoButton));
            EngineLoop.RunFrames(1);
            Assert.True(menu.IsViewOnTop);
            Assert.Equal(4, list.OptionLength);
        }

        // Multiselect, as the radial menu's toggle enters it: the confirm button pressed with the reticle over a placed block
        // selects it, and it stays selected; the undo menu opened from there keeps multiselect on.
        [Fact]
        public void Multiselect_ConfirmOverABlock_SelectsIt_AndItStaysSelected()
        {
            var manager = _scene.Manager;
            var reticle = manager.GetCurrentState<BrisaRa.LevelEditorStateReticle>();
            var block = PlaceBlock(manager, reticle);
            var pad = UndoPad();
            manager.UI.DisableWelcomeScreen();
            reticle.ReticlePosition = block.transform.position;
            typeof(BrisaRa.LevelEditorStateReticleInputHandler).GetMethod("HandleEnterMultiselect", System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic).Invoke(reticle, new object[] { true });
            EngineLoop.RunFrames(3);
            Assert.Same(block, reticle.GetObjectCurrentlyIn2DReticle());

            Press(down => pad.SetButtonValueById(3, down)); // confirm
            Assert.Contains(block, manager.GetMultiselectHandler().GetSelection);
            Press(down => pad.SetButtonValueById(2, down)); // undo
            Assert.Equal(BrisaRa.LevelEditorStateReticleBase.ReticleMode.Undo_MultiSelect, reticle.CurrentReticleMode);
            Assert.True(manager.GetMultiselectHandler().Enabled);
        }

        // The wall tool's preview turned on and off again before its next update stays hidden at that update.
        [Fact]
        public void WallPreview_TurnedOnAndOffBeforeItsUpdate_StaysHidden()
        {
            var preview = new GameObject("Wall preview").AddComponent<global::LevelEditor.LevelEditorWallControllerPreviewWall>();
            var mesh = new GameObject("Mesh");
            mesh.transform.SetParent(preview.transform);
            mesh.SetActive(false);
            Tests.UI.Fields.Set(preview, "_meshTransform", mesh.transform);

            preview.Active = true;
            preview.Active = false;
            preview.UpdatePreview(Vector3.zero, Vector3.up);

            Assert.False(mesh.activeSelf);
        }
    }
}
