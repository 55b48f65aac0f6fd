using System.Collections.Generic;
using coregame.engine.clinq;
using coregame.engine.ctx;
using coregame.engine.input;
using coregame.engine.mapobject;
using coregame.engine.mission;
using coregame.engine.support;
using coregame.engine.tile;

namespace coregame.engine.robo
{
    /// <summary>
    /// The autopilot. It picks the hero's next input from what the player can see, and changes
    /// nothing and draws no random number, because the move log is replayed without it.
    /// </summary>
    public static class Robo
    {
        private static readonly PlayerInput[] SkillInputs =
        {
            PlayerInput.Kidd, PlayerInput.Heal, PlayerInput.Napalm, PlayerInput.Barrel, PlayerInput.Armor,
            PlayerInput.Ram, PlayerInput.Sniper, PlayerInput.Tripleshot, PlayerInput.Shaman, PlayerInput.Doctor,
            PlayerInput.Axe, PlayerInput.Lightning, PlayerInput.Poison
        };

        /// <summary>
        /// A full skill is used while a visible monster is this close to the hero.
        /// </summary>
        private const int SkillRange = 2;

        /// <summary>
        /// In order: a full skill with a monster near; a step towards the nearest visible enemy,
        /// box, potion or collectable, or into the fog; in a field mission whose main goal is done,
        /// Complete. Null when there is nothing to do. Never the input just rejected.
        /// </summary>
        public static PlayerInput GetInput(Context ctx)
        {
            var input = UseSkill(ctx) ?? Step(ctx);
            if (input == null && ctx.GameMode == GameMode.Field && ctx.MissionMgr.Status == CompleteStatus.CompletedMain)
            {
                input = PlayerInput.Complete;
            }

            return input == ctx.WrongInput ? null : input;
        }

        private static PlayerInput UseSkill(Context ctx)
        {
            var monsterNear = ctx.Me.Qu.Circle(SkillRange).Filter(MapObjectType.Monster).Filter(m => !m.Location.FogOfWar).Exists();
            if (!monsterNear)
            {
                return null;
            }

            foreach (var skill in ctx.SkillManager.SkillsList)
            {
                if (skill.Amount < skill.Cap)
                {
                    continue;
                }

                foreach (var input in SkillInputs)
                {
                    if (input.SkillType == skill.GetSkillType())
                    {
                        return input;
                    }
                }
            }

            return null;
        }

        private static bool IsGoal(Tile tile)
        {
            if (tile.FogOfWar)
            {
                return true;
            }

            return tile.Qu.Filter(MapObjectType.Box, MapObjectType.Potion, MapObjectType.Collectable).Exists() ||
                   tile.Qu.Filter(Team.Enemy).Exists();
        }

        /// <summary>
        /// Breadth-first search over walkable tiles from the hero; returns the first step towards
        /// the nearest goal tile. A goal tile that blocks the way (an enemy, a box) is reached by
        /// bumping into it.
        /// </summary>
        private static PlayerInput Step(Context ctx)
        {
            var start = ctx.Me;
            var firstStep = new Dictionary<Tile, PlayerInput>();
            var queue = new Queue<Tile>();
            queue.Enqueue(start);
            firstStep[start] = null;
            while (queue.Count > 0)
            {
                var tile = queue.Dequeue();
                var moves = new[]
                {
                    new KeyValuePair<Tile, PlayerInput>(tile.UpTile, PlayerInput.Up),
                    new KeyValuePair<Tile, PlayerInput>(tile.RightTile, PlayerInput.Right),
                    new KeyValuePair<Tile, PlayerInput>(tile.DownTile, PlayerInput.Down),
                    new KeyValuePair<Tile, PlayerInput>(tile.LeftTile, PlayerInput.Left)
                };
                foreach (var move in moves)
                {
                    var next = move.Key;
                    if (!next.Sea() || firstStep.ContainsKey(next))
                    {
                        continue;
                    }

                    var step = tile == start ? move.Value : firstStep[tile];
                    firstStep[next] = step;
                    if (IsGoal(next))
                    {
                        return step;
                    }

                    if (next.CanStep())
                    {
                        queue.Enqueue(next);
                    }
                }
            }

            return null;
        }
    }
}
