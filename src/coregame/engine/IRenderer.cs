/*
 * Declares the screen side of the battle engine: setup calls (initial chain, context, spawning a
 * field, raid or PvP arena), steps for moves, attacks, effects, tiles and dialogs, and closing
 * steps for missions and PvP. Most members return a Chainable for the engine to link. InitContext,
 * MarkScenarioCompleted, Log and AllowComplete return nothing, so they are not part of any queued
 * chain.
 */
using System.Collections.Generic;
using coregame.engine.ctx;
using coregame.engine.effect;
using coregame.engine.mapobject;
using coregame.engine.mapobject.impl;
using coregame.engine.mission;
using coregame.engine.skill;
using coregame.engine.support;
using coregame.engine.tile;
using coregame.pvp;
using library.tutorialItem;
using utils.lang;

namespace coregame.engine
{
    /// <summary>
    /// Everything the engine asks of the screen. Each Chainable is a step the engine queues; the
    /// only way back is WaitPlayerInput, whose step hands the next input to the engine.
    /// </summary>
    public interface IRenderer
    {
        Chainable GetInitialChainable(bool pvp);
        void InitContext(Context ctx);
        Chainable SpawnField(Tile center, List<MissionEntry> goals, int width, int height, int maxSpeed);
        Chainable SpawnRaid(Tile center, MissionEntry boss, int timeout, int width, int height, int maxSpeed);
        Chainable SpawnPvp(Tile center, List<int> enemyTeam, int width, int height, PlayerInfo attacker, PlayerInfo defender);
        Chainable CompleteMission(bool success, List<string> moves);
        Chainable CompletePvp(List<Fighter> fighters, int forTeam, int winTeam, int deltaPlace, List<Pair<int, int>> rewards);
        /// <summary>
        /// Takes the engine itself so the step can call FeedPlayerInput once the player acts.
        /// </summary>
        Chainable WaitPlayerInput(ICoreEngine engine);
        Chainable RunAutopilot(bool enabled);
        Chainable Zoom(bool @default);
        Chainable SkipFrames(int count);
        Chainable UpdateHeaderParam(int id, int value);
        Chainable ShowMapObject(MapObject mapObject);
        Chainable HideMapObject(MapObject mapObject);
        Chainable UpdateMapObject(MapObject mapObject);
        Chainable ShowReward(List<int> typeIds, Tile location, bool pvpMode);
        Chainable InvalidHeroMove(Character hero, int x, int y);
        Chainable HeroMove(Character hero, Tile destination);
        /// <summary>
        /// animated defaults to true, and MoveAction calls it without the flag.
        /// </summary>
        Chainable EnemyMove(MapObject enemy, Tile destination, bool animated = true);
        Chainable PushEnemy(MapObject enemy, Tile to);
        Chainable CameraMove(int targetX, int targetY);
        /// <summary>
        /// Damage carries the number to show; the health change itself is a separate step chained
        /// after it, as AttackAction and PowerAttack do.
        /// </summary>
        Chainable Attack(Tile from, Tile to, Damage damage, AttackType type);
        Chainable HealCharacter(MapObject character);
        Chainable ShowStoryDialog(string textKey, string npcAssetKey, bool left);
        Chainable ShowEffect(UiEffect effect, Tile where = null);
        Chainable Wait(double duration);
        Chainable SetTileHighlight(int color, Tile location);
        Chainable UpdateTileBase(Tile location);
        Chainable UpdateSkillNode(Skill skill, bool enemy);
        Chainable RemoveFog(Tile tile);
        /// <summary>
        /// A step that plays nothing, used as a start for Fork, Then or WhenAll, as PowerAttack
        /// does when no sound is given.
        /// </summary>
        Chainable Empty();
        void MarkScenarioCompleted(TutorialItem item);
        void Log(string value);
        void AllowComplete();
    }
}
