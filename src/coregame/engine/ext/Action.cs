/*
 * Gameplay helpers that return chainables for the renderer: revealing fogged tiles around a
 * location, and damaging an enemy. Both reach the game through Context.Instance.
 */
using System;
using coregame.engine.ctx;
using coregame.engine.mapobject.impl;
using coregame.engine.tile;

namespace coregame.engine.ext
{
    public static class Action
    {
        public static Chainable OpenMap(Tile location, int radius, Boolean square = true)
        {
            // The chain starts empty, so a radius with no fogged tiles returns an empty chainable.
            var chainable = Q.Null;

            (square ? location.Qu.Square(radius) : location.Qu.Circle(radius)).ForEachTile(t =>
            {
                if (t.FogOfWar)
                {
                    chainable = chainable.Fork(t.RemoveFog());
                    chainable = chainable.ForkAll(t.Qu.Select(obj => obj.Show(Context.Instance)));
                }
            });

            return chainable;
        }

        public static Chainable DamageEnemy(Enemy enemy, int damage)
        {
            // Damage is capped at remaining health: with health 3 and damage 5, hp drops by 3 and
            // the text shows 3.
            if (damage > enemy.Health)
            {
                damage = enemy.Health;
            }

            return enemy.IncreaseHp(-damage, Context.Instance).Then(Q.Damage(damage, enemy.Location));
        }
    }
}
