/*
 * A unit holds its stats, position, route index and visual. Player sets its waypoint and combat
 * flag. Update moves it toward the waypoint unless it is in combat or of the stationary types 3
 * and 4, then syncs the visual. Static presets define the five buyable types.
 */
using UnityEngine;

namespace IXLELIO
{
    public class Unit
    {
        public GameObject visual;
        public Vector2 position;
        public int state = 0;

        public bool moving = false;
        public Stats stats;

        public bool inCombat;
        public Vector2 waypoint;

        Game game;

        public Unit(Unit unit, Game game)
        {
            stats = new Stats(unit.stats);
            this.game = game;
        }
        
        public Unit(Stats stats)
        {
            this.stats = new Stats(stats);
        }

        /// <summary>
        /// Arguments are type, speed, damage, health, value and cost; each preset's index equals
        /// its type, which Player also uses to pick the prefab.
        /// </summary>
        static Unit[] presets = new Unit[]
        {
            new Unit(new Stats(0, 1f, 4f, 5, 3, 5)),
            new Unit(new Stats(1, 4f, 2f, 3, 1, 3)),
            new Unit(new Stats(2, 1f, 5f, 12, 8, 13)),
            new Unit(new Stats(3, 0f, 1f, 4, 10, 15)),
            new Unit(new Stats(4, 0f, 1f, 5, 10, 15))
        };

        public static Unit GetUnit(int type)
        {
            if (type >= 0 && type < presets.Length)
                return presets[type];

            // Indices outside the preset range yield null.
            return null;
        }

        public static int UnitPresetCount()
        {
            return presets.Length;
        }

        public void Update()
        {
            if (stats.type != 3 && stats.type != 4)
            {
                if (!inCombat)
                    Move();
            }
            visual.transform.position = position;
        }

        void Move()
        {
            // On the first call for a waypoint only moving is set, so the step starts next frame;
            // arriving within 0.3 advances state and stops, so Player can assign the next
            // waypoint.
            if (moving)
                position += (waypoint - position).normalized * stats.speed * Time.deltaTime;
            if ((Vector2.Distance(position, waypoint)) <= 0.3f)
            {
                moving = false;
                state++;
            }
            else
            {
                moving = true;
            }
        }
    }
}
