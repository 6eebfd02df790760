/*
 * Holds one side's points and units and runs them each frame. It grants income on a timer, removes
 * dead units and pays their value to the opponent, and applies overlap damage from enemy units. It
 * also feeds each unit its next waypoint and turns units past the last waypoint into castle
 * damage. Spawning charges points, caps the two stationary types and boosts other units by the
 * leader count.
 */
using System.Collections.Generic;
using UnityEngine;

namespace IXLELIO
{
    public class Player
    {
        List<Unit> units;
        public int points;
        private int team;

        public Game game;
        public Vector2[] waypoints;

        /// <summary>
        /// _timer starts at zero, so the first income arrives on the first Update; _mTimer is the 3
        /// second period.
        /// </summary>
        float _timer = 0;
        float _mTimer = 3f;

        public Player(int team, Game game)
        {
            units = new List<Unit>();
            points = 10;

            this.team = team;

            this.game = game;
        }

        public void SpawnUnit(int type)
        {
            // The preset's stats are copied, so the bonuses below change only this unit.
            var unit = new Unit(Unit.GetUnit(type), game);

            if (points < unit.stats.cost)
                return;

            // Type 3 stops at 5 units and type 4 at 4; the unit built above is simply dropped when
            // a check fails.
            if (unit.stats.type == 3 && UpgradeLevel() == 5)
                return;
            if (unit.stats.type == 4 && IncomeLevel() == 4)
                return;

            points -= unit.stats.cost;

            units.Add(unit);

            // The bonus applies only to non-leaders, so this counts existing leaders, capped at 5.
            // For example, 2 leaders give +2 damage, +4 health and +2 speed.
            int leader = UnitCount(3);

            leader = leader > 5 ? 5 : leader;

            if (HasUnit(3) && unit.stats.type != 3 && unit.stats.type != 4)
            {
                units[units.Count - 1].stats.damage += leader;
                units[units.Count - 1].stats.health += 2 * leader;
                units[units.Count - 1].stats.speed += leader;
            }

            units[units.Count - 1].visual = game.AddVisual(game.unitPrefabs[unit.stats.type]);
            units[units.Count - 1].position = waypoints[0];
        }

        bool HasUnit(int type)
        {
            foreach (var unit in units)
            {
                if (unit.stats.type == type)
                {
                    return true;
                }
            }
            return false;
        }

        int UnitCount(int type)
        {
            int count = 0;

            for (int i = 0; i < units.Count; i++)
            {
                if (units[i].stats.type == type)
                {
                    count++;
                }
            }

            return count;
        }

        public int UpgradeLevel()
        {
            return UnitCount(3);
        }

        public int IncomeLevel()
        {
            return UnitCount(4);
        }

        public void Update()
        {
            _timer -= Time.deltaTime;

            if (_timer <= 0)
            {
                _timer = _mTimer;
                // Income is 4 points plus 4 per income unit; one type 4 unit gives 8 points every
                // 3 seconds.
                points += 4 * (IncomeLevel() + 1);
            }

            for (int i = 0; i < units.Count; i++)
            {
                var unit = units[i];
                // GetPlayer() returns the human player, so this selects the opposite side for
                // either player.
                var otherPlayer = game.GetPlayer(game.GetPlayer() == this ? false : true);

                if (unit.stats.health <= 0)
                {
                    otherPlayer.points += unit.stats.value;
                    game.RemoveVisual(unit.visual);
                    units.Remove(unit);
                    // Removing inside the indexed loop shifts later units, so the loop ends here
                    // and the rest update next frame.
                    break;
                }

                bool inCombat = false;

                foreach (var otherUnit in otherPlayer.units)
                {
                    if (Utils.Util.OverlapBox(
                        unit.position,
                        otherUnit.position,
                        new Vector2(0.7f, 1.5f),
                        new Vector2(0.7f, 1.5f)))
                    {
                        // Damage is per second and is scaled by frame time. Each side's Update hits
                        // only its own unit, so each pair trades hits once a frame.
                        unit.stats.health -= otherUnit.stats.damage * Time.deltaTime;

                        inCombat = true;
                    }
                }
                if (!unit.moving)
                {
                    // Move clears moving and advances state on arrival, and this hands out
                    // waypoints[state]. State 0 is the spawn point where units start, so it is
                    // reached at once and the unit heads for waypoints[1] next frame.
                    if (unit.state < waypoints.Length)
                    {
                        unit.waypoint = waypoints[unit.state];
                    }
                    else
                    {
                        // Team 0 hits castle 1 and team 1 hits castle 0, applying the unit's
                        // damage once.
                        game.HitCastle(System.Math.Abs(team - 1), unit.stats.damage);

                        game.RemoveVisual(unit.visual);
                        units.Remove(unit);
                        break;
                    }
                }

                unit.inCombat = inCombat;

                unit.Update();
            }
        }
    }
}
