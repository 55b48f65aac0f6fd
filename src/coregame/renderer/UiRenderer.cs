/*
 * Turns game-engine events into UI steps: nearly every public method returns a Chainable built
 * from M helpers, which the caller sequences, and a few act immediately or throw. The constructor
 * builds a pane that holds a zoom pane, which holds a fixed root. InitContext must run before the
 * spawn methods, because they use the field it creates. GetInitialChainable installs the tick
 * handler that advances a speed-scaled clock, drives queued maneuvers and rewards, and counts down
 * raid time. Map object views are kept by object id, shared by the show, move, attack and heal
 * methods. Completion waits for pending rewards, unhooks the tick and reports the moves.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using coregame.engine;
using coregame.engine.ctx;
using coregame.engine.effect;
using coregame.engine.input;
using coregame.engine.mapobject;
using coregame.engine.mapobject.impl;
using coregame.engine.mission;
using coregame.engine.skill;
using coregame.engine.support;
using coregame.engine.tile;
using coregame.pvp;
using coregame.renderer.header;
using coregame.renderer.maneuver;
using coregame.renderer.maneuver.raw;
using coregame.renderer.maneuver.storage;
using coregame.renderer.state;
using library.tutorialItem;
using state;
using state.items;
using system.localization;
using system.sound;
using state.raid;
using tutor.runner;
using tutor;
using ui.layout.core;
using ui.layout;
using ui.managers;
using ui.q.types;
using ui.rpc;
using ui.scene;
using UnityEngine;
using UnityEngine.Purchasing;
using ui.x;
using ui.x.iface;
using ui.x.prop;
using ui.x.support;
using utils.lang;
using Debug = UnityEngine.Debug;
using C = coregame.renderer.ViewBuilder;

namespace coregame.renderer {
    public class UiRenderer : IRenderer {
        /// <summary>
        /// Static, so its value carries over between renderer instances. It is toggled by the auto
        /// button, cleared by the blocker, story dialogs and RunAutopilot(false), and also decides
        /// whether raid time is scaled.
        /// </summary>
        public static readonly AVar<bool> Auto = new AVar<bool>(false);
        /// <summary>
        /// Game speed in percent, where 100 means 1x. It is static, so it carries over between
        /// missions. The speed button cycles it in steps of 50 up to _maxSpeed, and RunAutopilot
        /// resets it to 100.
        /// </summary>
        private static AVar<int> _speed = new AVar<int>(100);
        private readonly ManeuverStorage _maneuverStorage = new ManeuverStorage();
        /// <summary>
        /// Views keyed by MapObject.Id. Move, attack, heal and sword methods index this directly,
        /// so they throw KeyNotFoundException for an object that was never shown or was already
        /// hidden.
        /// </summary>
        private readonly Dictionary<int, MapObjectState> _mapObjects = new Dictionary<int, MapObjectState>();

        private readonly int _attemptId;
        private readonly int _missionId;
        private readonly int _slotId;
        private readonly int _bossRoomId;
        private readonly SStage _stage;
        /// <summary>
        /// Set by the complete button or by the raid timer running out, and read by the input
        /// maneuver in WaitPlayerInput.
        /// </summary>
        private readonly Wrapper<bool> _manualComplete = new Wrapper<bool>();
        /// <summary>
        /// Filled by UseSkillClick and handed to the input maneuver, which reads the clicked skill
        /// from it.
        /// </summary>
        private readonly Wrapper<Skill> _lastUsedSkill = new Wrapper<Skill>();
        /// <summary>
        /// Seconds left in a raid. SpawnRaid sets it, and the tick handler lowers it by frame time.
        /// </summary>
        private double _raidTimeout;

        public UiRenderer(int attemptId, int slotId, int missionId, int stageId, int bossRoomId, Stick stick, GameMode gameMode) {
            _attemptId = attemptId;
            _missionId = missionId;
            _slotId = slotId;
            _gameMode = gameMode;
            _bossRoomId = bossRoomId;
            
            // The stage supplies the border colour and is passed to every MapObjectState.
            _stage = GameState.OfTypeId<SStage>(stageId);

             // The field, map objects and most effects go into _root, nested inside the zoom pane
             // that FieldController receives. Buttons, dialogs and tutorial overlays are added to
             // _pane, outside that zoom pane.
             _pane = X.Div(U.Parent, U.Parent, 0, 0, 0, 0, null, 1, 1, 1)[
                _zoomPane = X.Div(null, null, 0, 0, 0, 0, null, 1, 1, 1)[
                    _root = X.DivFixed(0, 0, null, 0, 0, 0, 0, 0, 0, 1, 1, " root")
                ]
            ];
            // The stick is optional; without it no joystick root is attached.
            if (stick != null) {
                _pane.Add(stick.GetRoot());
            }

            _rewardController = new RewardController(_root, _pane);
            // Seeds the tick clock, so the first tick's delta is measured from construction.
            _lastTick = Time.time;
        }

        public IObj Pane {
            get { return _pane; }
        }

        private GameMode _gameMode;
        private UiField _field;
        private ICoreHeader _header;
        private bool _completeButton = false;
        private IObj _root;
        private IObj _zoomPane;
        private IObj _hand;
        private FieldController _fieldController;
        private readonly IObj _pane;
        private Action _tickHandler;
        private ZoomManeuver _zoomer;
        private readonly RewardController _rewardController;
        public Chainable GetInitialChainable(bool pvp) {
            var holder = new WaitCompletedManeuver();
            _maneuverStorage.AddSpecial(holder);
            // The only code that advances _coreTime, so maneuvers don't progress until this
            // handler is registered.
            _tickHandler = () => {
                var current = Time.time;
                var delta = current - _lastTick;
                _lastTick = current;
                
                // In PvP the speed is fixed at 1x. Otherwise, for example, _speed 150 gives 1.5,
                // so 0.1 s of real time advances core time by 0.15.
                var speedBonus = pvp ? 1 : _speed.Get() * 0.01;
                _coreTime += delta * speedBonus;
                
                _maneuverStorage.Tick(_coreTime);
                
                _rewardController.Tick();
                if (_gameMode == GameMode.Raid && _header != null) {
                    // Raid time passes at real speed unless auto is on, when it is scaled as well.
                    // For example, at 200% with auto on, 0.5 s of real time removes 1 s. The
                    // header gets the value truncated to int.
                    _raidTimeout -= delta * (Auto.Get() ? speedBonus : 1);
                    _header.UpdateParam(RaidHeader.IdTime, (int) _raidTimeout);
                    // Once the timer is below zero, the flag is set again on every tick, which
                    // ends the wait in WaitPlayerInput.
                    if (_raidTimeout < 0) {
                        _manualComplete.Value = true;
                    }
                }
            };
            Ticker.OnTick += _tickHandler;
            return holder;
        }
        
        public void InitContext(Context ctx) {
            // The spawn, fog and tile methods all use _field, so this must be called first.
            _field = new UiField(ctx.Width, ctx.Height, ctx.Map, _root);
        }
        
        public Chainable CompleteMission(bool success, List<string> moves) {
            
            // Nothing is stopped or sent until the reward controller reports ready. The chain then
            // ends in a wait of double.MaxValue, so it stays pending after the results are sent.
            return M.WaitCondition(() => _rewardController.Ready()).
                Then(M.Lambda(() => {
                    Ticker.OnTick -= _tickHandler;
                    Joystick.Stop();
                    Footer.Stop();
                    _header.Shutdown();
                    // Raid results go through RaidItem. Other modes go through RpcLock with the
                    // slot, mission and attempt ids.
                    if (_gameMode == GameMode.Raid) {
                        RaidItem.CompleteRaid(_attemptId, moves);
                    } else {
                        RpcLock.CompleteMission(_slotId, _missionId, _attemptId, moves);
                    }
                })).Then(M.Wait(double.MaxValue));
        }
        
        public Chainable CompletePvp(List<Fighter> fighters, int forTeam, int winTeam, int deltaPlace, List<Pair<int, int>> rewards) {
            // Unlike CompleteMission, this does not stop the joystick or the footer, and it hands
            // the outcome to MWindow instead of sending it over RPC.
            return M.WaitCondition(() => _rewardController.Ready()).
                Then(M.Lambda(() => {
                    Ticker.OnTick -= _tickHandler;
                    _header.Shutdown();
                    MWindow.CompletePvp(fighters, forTeam, winTeam, deltaPlace, rewards);
                })).Then(M.Wait(double.MaxValue));
        }

        private void MakeBorder(int width, int height) {
            // The frame is 24 px wider and taller than the field and is shifted by half a tile
            // plus 12 px. Tiles are placed by their centres, so this leaves a 12 px margin on
            // every side. For example, a field 8 tiles wide gives a frame 8·TileSize+24 px wide,
            // starting at -TileSize/2-12.
            var frame = X.ImgSlicedFixed(
                "coregame.fringe.main",
                (width * Conf.TileSize + 24),
                (height * Conf.TileSize + 24),
                0, 0, 0, 0,
                Anchor.LeftTop,
                -Conf.TileSize / 2d - 12,
                -Conf.TileSize / 2d - 12,
                1, 1, 1201
            );
            // FrameColor must hold at least three entries (r, g, b). Each one is cast to byte, and
            // alpha is always opaque.
            var rgb = _stage.LibItem.FrameColor;
            frame.Color = new Color32(
                (byte)rgb[0],
                (byte)rgb[1],
                (byte)rgb[2],
                255
            );

            _root.Add(frame);
        }

        public Chainable SpawnField(Tile center, List<MissionEntry> goals, int width, int height, int maxSpeed) {
            _maxSpeed = maxSpeed;
            // The mission header is created here and later reached through UpdateHeaderParam, so
            // spawning must come before header updates.
            _header = new MissionHeader(goals);
            return SpawnBaseField(center, width, height);
        }

        public Chainable SpawnRaid(Tile center, MissionEntry boss, int timeout, int width, int height, int maxSpeed) {
            _maxSpeed = maxSpeed;
            _header = new RaidHeader(boss);
            _raidTimeout = timeout;
            // Shows the full timeout before the first tick starts counting it down.
            _header.UpdateParam(RaidHeader.IdTime, timeout);
            return SpawnBaseField(center, width, height);
        }

        private Chainable SpawnBaseField(Tile center, int width, int height) {
            MakeBorder(width, height);
            _fieldController = new FieldController(_root, _zoomPane, width, height);
            // Field coordinates are in pixels, which is why tile coordinates are multiplied by
            // TileSize.
            _fieldController.SetCenter(center.X * Conf.TileSize, center.Y * Conf.TileSize);
            _zoomer = M.Zoom(_fieldController);
            
            var auto = X.BtnFixed(
                "coregame.auto.btn", 
                () => Auto.Set(!Auto.Get()), 
                anchor:Anchor.LeftBottom,
                x:20, y:172
            )[
                X.ImgFixed(
                    "mission.marker.check",
                    Auto,
                    anchor:Anchor.RightBottom
                )
            ];
            
            var speed = X.BtnFixed(
                "coregame.auto.frame",
                () => {
                    // Cycles the speed. With _maxSpeed 200: 100 → 150 → 200 → 100. With _maxSpeed
                    // 175: 100 → 150 → 175 (clamped) → 100.
                    var next = _speed.Get();
                    if (next == _maxSpeed) {
                        next = 100;
                    } else {
                        next += 50;
                        if (next > _maxSpeed) {
                            next = _maxSpeed;
                        }
                    }
                    _speed.Set(next);
                },
                anchor:Anchor.LeftBottom,
                x:98, y:176
            )[
                X.HDiv(spacing:6)[
                    Txt.AhoyAccent(_speed.Map(v => L.Fixed($"{v * 0.01:0.0#}x"))),
                    X.Img("coregame.auto.arrow")
                ]
            ];

            // A full-parent button on layer 1599, just below the 1600-layer overlays. It is bound
            // to Auto, and a tap on it switches auto mode off.
            var blocker = X.BtnSlicedFixed(
                "ui.shade.white00",
                Auto, () => { Auto.Set(false); },
                null, 0, 0, U.Parent, U.Parent, 0, 0, 0, 0, null, 1, 1, 1, 1599
            );

            var zoom = X.BtnFixed(
                "coregame.zoom",
                () => _zoomer.ToggleZoom(),
                anchor:Anchor.RightBottom, x:64, y:140
            );
            
            // The buttons are forked onto the field spawn rather than chained after it. The zoom
            // maneuver starts only after its button has been created.
            return _field.SpawnField().Fork(
                M.Create(_pane, auto)
            ).Fork(
                M.Create(_pane, speed)
            ).Fork(
                M.Create(_pane, blocker)
            ).Fork(
                M.Create(_pane, zoom).Then(_zoomer)
            );
        }

        public Chainable SpawnPvp(Tile center, List<int> enemyTeam, int width, int height, PlayerInfo attacker, PlayerInfo defender) {
            // PvP gets no speed, auto or zoom buttons, and speed is forced to 1x in the tick
            // handler anyway.
            _maxSpeed = 1;
            _header = new PvpHeader(enemyTeam);
            MakeBorder(width, height);
            _fieldController = new FieldController(_root, _zoomPane, width, height);
            _fieldController.SetCenter(center.X * Conf.TileSize, center.Y * Conf.TileSize);
            // Without an attacker only the field spawns. With one, the field spawn is forked and
            // the PvP intro animation follows.
            return attacker == null ? _field.SpawnField() : M.Empty().Fork(_field.SpawnField()).Then(M.PvpAnimation(_pane, attacker, defender));
        }

        public Chainable RemoveFog(Tile tile) {
            return _field.RemoveFog(tile.X, tile.Y);
        }

        public Chainable ShowMapObject(MapObject mapObject) {
            // Showing an id that is already tracked does nothing, so repeated show events are
            // harmless.
            if (_mapObjects.GetOrNull(mapObject.Id) != null) {
                return M.Empty();
            }
            var state = MapObjectState.Of(mapObject, _stage);
            _mapObjects[mapObject.Id] = state;
            return state.Show(_root, mapObject.Location);
        }

        public Chainable HideMapObject(MapObject mapObject) {
            var state = _mapObjects.GetOrNull(mapObject.Id);
            if (state == null) {
                return M.Empty();
            }
            // The entry is removed before the hide animation runs, so later updates for this id
            // become no-ops right away.
            _mapObjects.Remove(mapObject.Id);
            return state.Hide();
        }

        public Chainable UpdateMapObject(MapObject mapObject) {
            var state = _mapObjects.GetOrNull(mapObject.Id);
            if (state == null) {
                return M.Empty();
            }
            return state.Update();
        }

        public Chainable ShowReward(List<int> typeIds, Tile location, bool pvpMode) {
            return _rewardController.RequireRewards(typeIds, location, pvpMode);
        }

        public Chainable WaitPlayerInput(ICoreEngine engine) {
            // The input maneuver gets the clicked-skill holder, the manual-complete flag and Auto.
            // When input arrives, the speed-up hint is hidden before the input goes to the engine.
            return M.WaitInput(_lastUsedSkill, _manualComplete, Auto, input => {
                Footer.HideSpeedUp();
                engine.FeedPlayerInput(input);
            });
        }
        
        public void UseSkillClick(Skill skill) {
            _lastUsedSkill.Value = skill;
        }

        public Chainable Zoom(bool @default) {
            return M.Lambda(() => {
                if (@default) {
                    _zoomer.ZoomToNormal();
                } else {
                    _zoomer.ZoomOut();
                }
            });
        }

        public Chainable InvalidHeroMove(Character hero, int x, int y) {
            var root = _mapObjects[hero.Id].GetRoot();
            // A short 0.22 s move with the InvalidMove easing, used when the hero's move toward
            // (x, y) is rejected.
            return M.MoveToTile(root, x, y, 0.22, Easing.InvalidMove);
        }
        
        public Chainable HeroMove(Character hero, Tile destination) {
            // The hero and the camera move together for the same duration, so the view stays
            // centred on the hero.
            return M.Empty().WhenAll(
                M.MoveToTile(_mapObjects[hero.Id].GetRoot(), destination.X, destination.Y, Conf.Duration.HeroMove),
                M.MoveCenter(_fieldController, destination.X * Conf.TileSize, destination.Y * Conf.TileSize, Conf.Duration.HeroMove)
            );
        }
        
        public Chainable CameraMove(int targetX, int targetY) {
            return M.MoveCenter(_fieldController, targetX * Conf.TileSize, targetY * Conf.TileSize, 0.8);
        }

        public Chainable EnemyMove(MapObject enemy, Tile destination, bool animated) {
            if (!_mapObjects.ContainsKey(enemy.Id)) {
                Debug.Log("Id " + enemy.Id + " not found");
            }
            // A duration of 0 when not animated makes the move immediate.
            return M.MoveToTile(_mapObjects[enemy.Id].GetRoot(), destination.X, destination.Y, animated ? Conf.Duration.EnemyMove : 0);
        }

        public Chainable SkipFrames(int count) {
            return M.SkipFrames(count);
        }

        public Chainable Attack(Tile from, Tile to, Damage damage, AttackType type) {
            // Every attack animation runs at 12 fps in tile coordinates. An AttackType not handled
            // below throws.
            var fps = 12;
            if (type == AttackType.Slash) {
                var controller = C.Ani(type.Animation, fps, (from.X + to.X) / 2d, (from.Y + to.Y) / 2d, 0);
                // The slash sits at the midpoint and is rotated by the direction minus 45°. For
                // example, from (0,0) to (1,0) it is placed at (0.5,0) with angle -45.
                controller.Angle = Math.Atan2(to.Y - from.Y, to.X - from.X) * 180 / Math.PI - 45;
                return M.Create(_root, controller).Fork(DamageText.Damage(_root, damage, to)).Then(M.Wait(0.2));
            }
            if (type == AttackType.Bullet || type == AttackType.Ball || type == AttackType.Tripleshot) {
                var controller1 = C.Ani(type.Animation, fps, from.X, from.Y, 0);
                controller1.Angle = Math.Atan2(to.Y - from.Y, to.X - from.X) * 180 / Math.PI;
                var controller2 = C.Ani("ani.hitbullet", fps, to.X, to.Y, 0);
                // The projectile is created at the source and moved to the target over
                // Conf.Duration.Attack. The hit animation and damage text are forked onto that
                // flight.
                return M.Create(_root, controller1).Fork(
                    M.MoveToTile(controller1, to.X, to.Y, Conf.Duration.Attack).Fork(
                        M.Create(_root, controller2)
                    ).Fork(
                        DamageText.Damage(_root, damage, to)    
                    )
                );
            }
            if (type == AttackType.Sniper) {
                // len is the distance divided by 0.6, so the muzzle sits 0.6 tiles from the
                // shooter toward the target. For example, from (0,0) to (3,4): distance 5, len ≈
                // 8.33, offset (0.36, 0.48).
                var distance = Math.Sqrt((to.X - from.X) * (to.X - from.X) + (to.Y - from.Y) * (to.Y - from.Y));
                var len = distance / 0.6;
                var controller1 = C.Ani(type.Animation, fps, 
                    from.X + (to.X - from.X) / len, 
                    from.Y + (to.Y - from.Y) / len,
                    0
                );
                controller1.Angle = Math.Atan2(to.Y - from.Y, to.X - from.X) * 180 / Math.PI;
                var controller2 = C.Ani("ani.hitbullet", fps, to.X, to.Y, 0);
                return M.Create(_root, controller1).Then(M.Wait(0.2)).Fork(
                    M.Create(_root, controller2)
                ).Fork(
                    DamageText.Damage(_root, damage, to)   
                );
            }
            if (type == AttackType.Poison) {
                var controller = C.Ani(type.Animation, fps, from.X, from.Y, 0);
                controller.Angle = Math.Atan2(to.Y - from.Y, to.X - from.X) * 180 / Math.PI;
                return M.Create(_root, controller).Then(M.Wait(0.2)).Fork(
                    DamageText.Damage(_root, damage, to)   
                );
            }
            if (type == AttackType.Lightning) {
                // Dividing by 2 places the bolt at the midpoint between the two tiles.
                var lineLen = 2d;
                var controller1 = C.Ani(type.Animation, fps, 
                    from.X + (to.X - from.X) / lineLen, 
                    from.Y + (to.Y - from.Y) / lineLen,
                    0
                );
                controller1.Angle = Math.Atan2(to.Y - from.Y, to.X - from.X) * 180 / Math.PI;
                return M.Create(_root, controller1).Then(M.Wait(0.12)).
                    Fork(DamageText.Damage(_root, damage, to));
            }
            throw new ArgumentOutOfRangeException(nameof(type), type, null);
        }

        public Chainable ShowTrap(Tile tile) {
            var mine = C.ImgTiled("coregame.tile.mine", tile.X, tile.Y, 1400);
            // The mine image is created on layer 1400, zoomed, and destroyed when the zoom
            // finishes.
            return M.Create(_root, mine).Then(M.ZoomTrap(mine)).Then(M.Destroy(mine));
        }

        public Chainable ShowDialog(string text) {
            throw new InvalidOperationException();
        }

        public Chainable ShowStoryDialog(string textKey, string npcAssetKey, bool left) {
            Auto.Set(false);
            return M.ShowStoryDialog(_pane, textKey, npcAssetKey, left);
        }

        public Chainable ShowEffect(UiEffect effect, Tile where) {
            // Dispatches on the runtime effect type. Anything unmatched, including a tutor-hand
            // request that is already in effect, falls through to an empty step.
            if (effect is SimpleEffect) {
                var type = ((SimpleEffect) effect).type;
                if (type == EffectType.Heal) {
                    return M.Create(_root, C.Ani("ani.heal", Conf.HealFps, where.X, where.Y));
                }
                if (type == EffectType.Explosion) {
                    return M.Create(_root, C.Ani("ani.blast", Conf.BlastFps, where.X, where.Y)).Then(M.Wait(0.22));
                }
            }
            if (effect is AniEffect) {
                var aniEffect = (AniEffect) effect;
                return M.Create(_root, C.Ani(aniEffect.AssetKey, 12, where.X + aniEffect.Dx, where.Y + aniEffect.Dy, aniEffect.Angle));
            }
            if (effect is PushEffect) {
                var push = C.Ani("ani.push", 12, where.X, where.Y);
                push.Angle = ((PushEffect)effect).Angle;
                return M.Create(_root, push);
            }
            if (effect is DamageTextEffect) {
                return DamageText.Damage(_root, ((DamageTextEffect) effect).damage, where);
            }
            
            if (effect is HealTextEffect) {
                return DamageText.Heal(_root, ((HealTextEffect) effect).Value, where);
            }
            
            if (effect is TutorHandEffect) {
                var show = ((TutorHandEffect) effect).Show;
                // _hand keeps at most one tutor hand. Showing it while one exists, or hiding it
                // while none does, does nothing.
                if (show && _hand == null) {
                    _hand = C.ImgTiled("ui.hand", where.X, where.Y, 1600);
                    return M.Create(_root, _hand);
                }
                if (!show && _hand != null) {
                    var hand = _hand;
                    _hand = null;
                    return M.Destroy(hand);
                }
            }
            if (effect is HandSwipe) {
                var anchored = C.ImgAnchored("ui.tutor.hand", Anchor.Middle, 1600);
                // The hand sweeps from -300 to 150 px three times, 1.3 s each, jumping back
                // instantly between sweeps, and is then destroyed.
                var from = -300;
                var to = 150;
                anchored.X = from;
                return M.Create(_pane, anchored).
                         Fork(
                        M.Move(anchored, to, 0, 1.3).
                            Then(M.Move(anchored, from, 0, 0)).
                            Then(M.Move(anchored, to, 0, 1.3)).
                            Then(M.Move(anchored, from, 0, 0)).
                            Then(M.Move(anchored, to, 0, 1.3)).
                            Then(M.Destroy(anchored))
                    );
            }
            if (effect is CompleteArrow) {
                var element = X.ImgFixed("ui.tutor.arrow", null, null, 0, 0, 0, 0, Anchor.RightTop, null, 160, 150, 1, 1, 270, 1600);
                return M.Create(_pane, element);
            }
            if (effect is EffectEndMission) {
                // Leaves the battle directly: unhooks the tick, switches the UI back to the
                // village and marks the mission's scenario as complete.
                return M.Lambda(() => {
                    Ticker.OnTick -= _tickHandler;
                    Joystick.Stop();
                    MWindow.PopAll();
                    MMain.Village();
                    MHeader.Default();
                    MFooter.Navigation(NavigationKind.InVillage);
                    Scenarios.CompleteMission(_missionId);
                });
            }
            if (effect is SkillHandEffect) {
                // Index 2 is centred, and icons are 136 px apart. For example, index 0 → -272 px
                // and index 4 → +272 px. This overwrites _hand, so a later TutorHandEffect hide
                // removes this hand instead.
                int dx = (((SkillHandEffect)effect).Index - 2) * 136;
                _hand = X.ImgFixed("ui.tutor.hand", null, null, 0, 0, 0, 0, Anchor.MiddleBottom, null, dx, 80, 1, 1, -135, 1600);
                return M.Create(_pane, _hand);
            }
            if (effect is SoundEffect) {
                return M.Lambda(() => {
                    Audio.CoreEffect(((SoundEffect)effect).SoundKey);
                });
            }
            return M.Empty();
        }

        public Chainable HealCharacter(MapObject character) {
            // Only character and fighter views have a heart animation; other views get an empty
            // step.
            var state = _mapObjects[character.Id];
            if (state is CharacterState) {
                return ((CharacterState) state).HealHeartAni();
            }
            if (state is FighterState) {
                return ((FighterState) state).HealHeartAni();
            }
            return M.Empty();
        }

        public Chainable AnimateSwords(Character hero) {
            // The cast requires the hero's view to be a CharacterState.
            return ((CharacterState) _mapObjects[hero.Id]).AnimateSwords();
        }

        public Chainable Wait(double duration) {
            return M.Wait(duration);
        }

        public Chainable SetTileHighlight(int color, Tile location) {
            // Wrapped in a lambda, so the highlight changes when the chain reaches this step, not
            // when the method is called.
            return M.Lambda(() => _field.UpdateTileHighlight(location, color));
        }

        public Chainable UpdateTileBase(Tile location) {
            return M.Lambda(() => _field.UpdateTileBase(location));
        }

        public Chainable UpdateHeaderParam(int id, int value) {
            return _header.UpdateParam(id, value);
        }

        public Chainable RunAutopilot(bool enabled) {
            return M.Lambda(() => {
                // Besides setting auto mode, this always resets the speed to 1x.
                Auto.Set(enabled);
                _speed.Set(100);
            });
        }

        public Chainable Empty() {
            return M.Empty();
        }

        public Chainable UpdateSkillNode(Skill skill, bool enemy) {
            // The amount is read when the step is built, not when it runs.
            var amount = skill.Amount;
            return M.Lambda(() => {
                PvpFooter.UpdateSkillNode(skill, amount);
                // A negative amount on an enemy skill reports its owner's type to the header as dead.
                if (amount < 0 && enemy) {
                    _header.UpdateParam(PvpHeader.ID_DEAD, skill.PvpOwner.TypeId);
                }
            });
        }

        public Chainable PushEnemy(MapObject enemy, Tile to) {
            if (!_mapObjects.ContainsKey(enemy.Id)) {
                Debug.Log("Id " + enemy.Id + " not found");
            }
            // Pushes take a fixed 0.2 s.
            return M.PushToTile(_mapObjects[enemy.Id].GetRoot(), to.X, to.Y, 0.2);
        }
        
        public void MarkScenarioCompleted(TutorialItem item) {
            TutorItemManager.MarkCompleted(item);
        }
        
        public void Log(string value) {
            Debug.Log(value);
        }
        
        public void Stat(string value) {
        }
        
        public void Stat() {
        }

        public void AllowComplete() {
            // The complete button is added only once. Tapping it sets the manual-complete flag
            // seen by WaitPlayerInput.
            if (!_completeButton) {
                _completeButton = true;
                var nav = X.BtnFixed(
                    "ui.nav.map", 
                    () => _manualComplete.Value = true, 
                    null, null,
                    Anchor.RightTop, 
                    20, 150, 1, 1600
                );
                _pane.Add(nav);
            }
        }

        /// <summary>
        /// Speed-scaled time handed to the maneuver storage on each tick.
        /// </summary>
        private double _coreTime;
        /// <summary>
        /// Upper bound for _speed, in the same percent units. PvP sets it to 1.
        /// </summary>
        private int _maxSpeed;
        /// <summary>
        /// Assigned from outside. CompleteMission calls Stop on it, so it must be set for non-PvP
        /// completion.
        /// </summary>
        public CoreFooter Footer;
        /// <summary>
        /// Assigned from outside and used by UpdateSkillNode.
        /// </summary>
        public PvpFooter PvpFooter;
        /// <summary>
        /// Time.time at the previous tick, used to compute each frame's delta.
        /// </summary>
        private double _lastTick;
    }
}
