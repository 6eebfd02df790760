/*
 * An abstract controller owns a Player and is called once per frame; the random variant draws a
 * preset index each frame and spawns that unit when its player can pay for it.
 */
using UnityEngine;
using System;

namespace IXLELIO.Ais
{
    public abstract class Ai
    {
        public Player player;
        public abstract void Update(Player leftPlayer, Player rightPlayer);
        public int state = 0;
    }

    public class RandomAi : Ai
    {
        System.Random random;

        public RandomAi()
        {
            random = new System.Random();
        }

        public override void Update(Player leftPlayer, Player rightPlayer)
        {
            // The upper bound is exclusive, so with five presets this yields 0 to 4.
            int type = random.Next(0, Unit.UnitPresetCount());

            int cost = Unit.GetUnit(type).stats.cost;

            if (player.points >= cost)
            {
                player.SpawnUnit(type);
            }
        }
    }
}
