/*
 * Holds one unit's mutable combat values. Every constructor goes through SetStats, and the copy
 * constructor gives each spawned unit values separate from the shared presets.
 */
using UnityEngine;

namespace IXLELIO
{
    public class Stats
    {
        public float speed;
        public float damage;
        public float health;
        public int value;
        public int type;
        public int cost;

        public Stats()
        {
            // The default is type -1 with 1 health and every other value zero.
            SetStats(-1, 0, 0, 1, 0, 0);
        }

        public Stats(int type, float speed, float damage, float health, int value, int cost)
        {
            SetStats(type, speed, damage, health, value, cost);
        }

        public Stats(Stats s)
        {
            SetStats(s.type, s.speed, s.damage, s.health, s.value, s.cost);
        }

        public void SetStats(int type, float speed, float damage, float health, int value, int cost)
        {
            this.speed = speed;
            this.damage = damage;
            this.health = health;
            this.value = value;
            this.type = type;
            this.cost = cost;
        }
    }
}
